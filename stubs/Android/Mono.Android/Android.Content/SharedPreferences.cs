// Stand-in for Android.Content.ISharedPreferences and its editor (Mono.Android): string values
// kept per name and written, as Android does, to shared_prefs/<name>.xml under the app's data
// folder (the documents folder, where the app keeps its other files).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content
{
    public partial interface ISharedPreferences
    {
        bool Contains(string key);

        string GetString(string key, string defValue);

        ISharedPreferencesEditor Edit();
    }

    public partial interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);

        ISharedPreferencesEditor Remove(string key);

        void Apply();
    }

    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        private static readonly Dictionary<string, SharedPreferences> Open = new Dictionary<string, SharedPreferences>();
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        private readonly string _path;

        private SharedPreferences(string path)
        {
            _path = path;
            // Only string entries are read, and Apply rewrites the file with those alone; Android
            // also keeps int, long, float, boolean and set entries.
            if (File.Exists(path))
                foreach (var e in XDocument.Load(path).Root.Elements("string"))
                    _values[(string)e.Attribute("name")] = e.Value;
        }

        // One instance per file, as Android keeps them.
        public static SharedPreferences Get(string name)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "shared_prefs");
            var path = Path.Combine(folder, name + ".xml");
            lock (Open)
            {
                if (!Open.TryGetValue(path, out var prefs)) Open[path] = prefs = new SharedPreferences(path);
                return prefs;
            }
        }

        public bool Contains(string key)
        {
            lock (_values) return _values.ContainsKey(key);
        }

        public string GetString(string key, string defValue)
        {
            lock (_values) return _values.TryGetValue(key, out var value) ? value : defValue;
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);

        private sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly SharedPreferences _prefs;
            private readonly Dictionary<string, string> _changes = new Dictionary<string, string>();

            public Editor(SharedPreferences prefs)
            {
                _prefs = prefs;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                _changes[key] = value;
                return this;
            }

            // A null change removes the key.
            public ISharedPreferencesEditor Remove(string key)
            {
                _changes[key] = null;
                return this;
            }

            /// <summary>
            /// The file is written at once, on the calling thread and under the lock; Android's
            /// apply commits to memory and writes to disk in the background.
            /// </summary>
            public void Apply()
            {
                lock (_prefs._values)
                {
                    foreach (var change in _changes)
                    {
                        if (change.Value == null) _prefs._values.Remove(change.Key);
                        else _prefs._values[change.Key] = change.Value;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(_prefs._path));
                    new XDocument(new XElement("map", _prefs._values.Select(v =>
                        new XElement("string", new XAttribute("name", v.Key), v.Value)))).Save(_prefs._path);
                }
            }
        }
    }
}
