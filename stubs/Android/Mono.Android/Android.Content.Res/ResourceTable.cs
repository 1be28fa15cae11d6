// Stand-in for the Android resource table (aapt's compiled resources): ids and names by reflection
// over the app's Resource class, which [assembly: Android.Runtime.ResourceDesigner(...)] names, and
// values read from the XML under Resources/ beside the app's assembly (values/*.xml, layout/...).
//
// API for the other stand-ins (type names as in XML: "id", "string", "color", "layout", "array"...;
// framework resources, Android.Resource.*, are named "android:<name>"):
//   ResourceTable.GetId(string type, string name)   id, or 0 when there is none
//   ResourceTable.GetName(int id)                    (Type, Name), or null
//   ResourceTable.Resolve(string reference)          "@id/x", "@+id/x", "@string/y", "@android:id/z" → id, or 0
//   ResourceTable.GetLayoutPath(int layoutId)        path of Resources/layout/<name>.xml, or null
//   ResourceTable.GetValue(string type, string name) the text of a values entry, references followed, or null
//   ResourceTable.GetColor(int colorId)              ARGB of a colour (value or color/<name>.xml selector)
//   ResourceTable.ParseColor(string value)           "#rgb", "#argb", "#rrggbb", "#aarrggbb" or "@color/x" → ARGB
//   ResourceTable.GetStyleableAttribute(int[] styleable, int index)
//                                                    attribute name of an index ("fillColor", "android:text")
//   ResourceTable.ResourcesFolder                    the Resources folder
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Android.Runtime;

namespace Android.Content.Res
{
    public static partial class ResourceTable
    {
        private static readonly Dictionary<string, string> TypeNames = new Dictionary<string, string>
        {
            ["Animation"] = "anim", ["Attribute"] = "attr", ["Boolean"] = "bool", ["Dimension"] = "dimen",
        };

        // The framework values the app reads.
        private static readonly Dictionary<(string, string), string> FrameworkValues = new Dictionary<(string, string), string>
        {
            // Only these framework values exist, so GetValue gives null for any other android:
            // value, while Android's framework has them all.
            [("string", "android:ok")] = "OK",
            [("color", "android:white")] = "#ffffffff",
            [("color", "android:holo_red_light")] = "#ffff4444",
        };

        private static readonly object Lock = new object();
        private static Type _resourceClass;
        private static Dictionary<int, (string Type, string Name)> _names;
        private static Dictionary<(string, string), int> _ids;
        private static Dictionary<(string, string), string> _values;
        private static Dictionary<string, List<string>> _arrays;
        private static string _folder;

        public static string ResourcesFolder
        {
            get { Load(); return _folder; }
        }

        public static int GetId(string type, string name)
        {
            Load();
            return _ids.TryGetValue((type, name), out var id) ? id : 0;
        }

        public static (string Type, string Name)? GetName(int id)
        {
            Load();
            return _names.TryGetValue(id, out var entry) ? entry : ((string, string)?)null;
        }

        public static int Resolve(string reference)
        {
            var r = ParseReference(reference);
            return r == null ? 0 : GetId(r.Value.Type, r.Value.Name);
        }

        public static string GetLayoutPath(int layoutId)
        {
            var name = GetName(layoutId);
            var folder = Path.Combine(ResourcesFolder, "layout");
            if (name == null || name.Value.Type != "layout" || !Directory.Exists(folder)) return null;
            return Directory.GetFiles(folder, "*.xml")
                .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name.Value.Name, StringComparison.OrdinalIgnoreCase));
        }

        public static string GetValue(string type, string name)
        {
            Load();
            // A chain of more than ten references gives null here, where Android would resolve it
            // or fail to compile it.
            for (int depth = 0; depth < 10; depth++)
            {
                if (!_values.TryGetValue((type, name), out var value)) return null;
                var r = ParseReference(value);
                if (r == null) return value;
                (type, name) = r.Value;
            }
            return null;
        }

        public static List<string> GetArray(string name)
        {
            Load();
            if (!_arrays.TryGetValue(name, out var items)) return null;
            return items.Select(i => ParseReference(i) is { } r ? GetValue(r.Type, r.Name) : i).ToList();
        }

        public static int GetColor(int colorId)
        {
            var name = GetName(colorId);
            if (name == null) throw new Resources.NotFoundException(colorId);
            var value = GetValue("color", name.Value.Name);
            if (value == null)
            {
                // A colour state list file: its last item is the default state.
                var file = Path.Combine(ResourcesFolder, "color", name.Value.Name + ".xml");
                // Only the color attribute of the last item is read: states and android:alpha are
                // ignored, unlike Android, which picks an item by state and applies its alpha.
                if (File.Exists(file))
                    value = XDocument.Load(file).Root?.Elements("item").LastOrDefault()?
                        .Attributes().FirstOrDefault(a => a.Name.LocalName == "color")?.Value;
            }
            if (value == null) throw new Resources.NotFoundException(colorId);
            return ParseColor(value);
        }

        public static int ParseColor(string value)
        {
            var text = value?.Trim() ?? "";
            if (text.StartsWith("@"))
            {
                var r = ParseReference(text);
                var resolved = r == null ? null : GetValue(r.Value.Type, r.Value.Name);
                if (resolved == null) throw new FormatException("Unknown colour " + value);
                return ParseColor(resolved);
            }
            if (!text.StartsWith("#") || !uint.TryParse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var n))
                throw new FormatException("Unknown colour " + value);
            switch (text.Length - 1)
            {
                case 3: return (int)(0xFF000000 | Expand(n >> 8) << 16 | Expand(n >> 4) << 8 | Expand(n));
                case 4: return (int)(Expand(n >> 12) << 24 | Expand(n >> 8) << 16 | Expand(n >> 4) << 8 | Expand(n));
                case 6: return (int)(0xFF000000 | n);
                case 8: return (int)n;
                default: throw new FormatException("Unknown colour " + value);
            }
        }

        // Resource.Styleable holds each attribute array (int[]) and, per attribute, its index as
        // the field "<Array>_<attribute>" ("<Array>_android_<attribute>" for android: attributes).
        public static string GetStyleableAttribute(int[] styleable, int index)
        {
            Load();
            var type = _resourceClass?.GetNestedType("Styleable");
            if (type == null || styleable == null) return null;
            var fields = type.GetFields(BindingFlags.Public | BindingFlags.Static);
            var array = fields.FirstOrDefault(f => f.FieldType == typeof(int[]) && ReferenceEquals(f.GetValue(null), styleable));
            if (array == null) return null;
            var field = fields.FirstOrDefault(f => f.FieldType == typeof(int) && f.Name.StartsWith(array.Name + "_") && (int)f.GetValue(null) == index);
            var attribute = field?.Name.Substring(array.Name.Length + 1);
            return attribute != null && attribute.StartsWith("android_") ? "android:" + attribute.Substring(8) : attribute;
        }

        private static uint Expand(uint digit) => (digit & 0xF) * 0x11;

        private static (string Type, string Name)? ParseReference(string reference)
        {
            if (reference == null || !reference.StartsWith("@")) return null;
            var text = reference.Substring(reference.StartsWith("@+") ? 2 : 1);
            bool framework = text.StartsWith("android:");
            if (framework) text = text.Substring(8);
            int slash = text.IndexOf('/');
            if (slash < 0) return null;
            return (text.Substring(0, slash), (framework ? "android:" : "") + text.Substring(slash + 1));
        }

        private static void Load()
        {
            lock (Lock)
            {
                if (_resourceClass != null) return;
                var resourceClass = FindResourceClass();
                var names = new Dictionary<int, (string, string)>();
                var ids = new Dictionary<(string, string), int>();
                AddIds(typeof(Android.Resource), "android:", names, ids);
                if (resourceClass != null) AddIds(resourceClass, "", names, ids);

                var location = resourceClass?.Assembly.Location;
                var folder = string.IsNullOrEmpty(location) ? null : Path.Combine(Path.GetDirectoryName(location), "Resources");
                _folder = Directory.Exists(folder) ? folder : Path.Combine(AppContext.BaseDirectory, "Resources");
                _values = new Dictionary<(string, string), string>(FrameworkValues);
                _arrays = new Dictionary<string, List<string>>();
                var valuesFolder = Path.Combine(_folder, "values");
                if (Directory.Exists(valuesFolder))
                    foreach (var file in Directory.GetFiles(valuesFolder, "*.xml"))
                        ReadValues(XDocument.Load(file).Root);
                _names = names;
                _ids = ids;
                _resourceClass = resourceClass; // left null until the app's assembly is loaded, so the next call looks again
            }
        }

        private static Type FindResourceClass()
        {
            var designers = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => a.GetCustomAttributes<ResourceDesignerAttribute>().Select(d => (Assembly: a, Designer: d)))
                .OrderBy(d => d.Designer.IsApplication ? 0 : 1);
            return designers.Select(d => d.Assembly.GetType(d.Designer.FullName)).FirstOrDefault(t => t != null);
        }

        private static void AddIds(Type resourceClass, string prefix, Dictionary<int, (string, string)> names, Dictionary<(string, string), int> ids)
        {
            foreach (var nested in resourceClass.GetNestedTypes())
            {
                if (nested.Name == "Styleable") continue;
                var type = TypeNames.TryGetValue(nested.Name, out var t) ? t : nested.Name.ToLowerInvariant();
                foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    var name = prefix + (prefix.Length > 0 ? SnakeCase(field.Name) : field.Name);
                    int id = (int)field.GetValue(null);
                    // With two fields of the same id or the same type and name, the first one read
                    // wins; the framework's ids are read before the app's.
                    names.TryAdd(id, (type, name));
                    ids.TryAdd((type, name), id);
                }
            }
        }

        // Android.Resource names its fields in Pascal case (HoloRedLight for holo_red_light).
        private static string SnakeCase(string name) =>
            string.Concat(name.Select((c, i) => char.IsUpper(c) ? (i > 0 ? "_" : "") + char.ToLowerInvariant(c) : c.ToString()));

        private static void ReadValues(XElement root)
        {
            foreach (var e in root?.Elements() ?? Enumerable.Empty<XElement>())
            {
                var name = (string)e.Attribute("name");
                if (name == null) continue;
                // Any other element, such as plurals, style or declare-styleable, is skipped, so
                // its value gives null here, though Android compiles it.
                switch (e.Name.LocalName)
                {
                    // Markup inside a string, such as <b>, is dropped and only its text is kept,
                    // unlike Android, whose GetText keeps it as styling.
                    case "string": _values[("string", name)] = DecodeString(e.Value); break;
                    case "color": case "dimen": case "integer": case "bool":
                        // Dimensions, integers and booleans are kept as their trimmed text, with
                        // no unit or type conversion, unlike Android's compiled values.
                        _values[(e.Name.LocalName, name)] = e.Value.Trim(); break;
                    case "item": if (e.Attribute("type") != null) _values[((string)e.Attribute("type"), name)] = e.Value.Trim(); break;
                    case "string-array": case "integer-array": case "array":
                        _arrays[name] = e.Elements("item").Select(i => DecodeString(i.Value)).ToList(); break;
                }
            }
        }

        // aapt's rules for string text: runs of white space become one space, double quotes are
        // dropped (keeping the spaces they enclose) and backslash escapes are read.
        private static string DecodeString(string raw)
        {
            var text = raw.Trim();
            var sb = new StringBuilder();
            bool quoted = false, space = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    char next = text[++i];
                    if (next == 'u' && i + 4 < text.Length && int.TryParse(text.Substring(i + 1, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var code))
                    {
                        sb.Append((char)code);
                        i += 4;
                    }
                    else sb.Append(next == 'n' ? '\n' : next == 't' ? '\t' : next);
                    space = false;
                }
                else if (c == '"') quoted = !quoted;
                else if (!quoted && char.IsWhiteSpace(c))
                {
                    if (!space) sb.Append(' ');
                    space = true;
                }
                else
                {
                    sb.Append(c);
                    space = false;
                }
            }
            return sb.ToString();
        }
    }
}
