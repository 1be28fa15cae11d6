// Stand-in for Android.Content.Intent (Mono.Android): an action, data, extras and, for the app's
// own activities, the activity class (ComponentType) the screen host starts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Content
{
    public partial class Intent : Java.Lang.Object
    {
        public const string ActionCall = "android.intent.action.CALL";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionScreenOff = "android.intent.action.SCREEN_OFF";
        public const string ActionScreenOn = "android.intent.action.SCREEN_ON";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryDefault = "android.intent.category.DEFAULT";

        private readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public string DataString => Data?.ToString();

        // The activity class of an explicit intent (stands in for Component).
        public Type ComponentType { get; set; }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent PutExtra(string name, bool value) => Put(name, value);

        public bool GetBooleanExtra(string name, bool defaultValue) =>
            _extras.TryGetValue(name, out var value) && value is bool b ? b : defaultValue;

        public Java.Lang.Object GetParcelableExtra(string name) =>
            _extras.TryGetValue(name, out var value) ? value as Java.Lang.Object : null;

        // With the extras, so that the host shows what the app handed to another app.
        public override string ToString() => "Intent { " + (Action ?? ComponentType?.FullName) + (Data != null ? " " + Data : "")
            + string.Concat(_extras.Select(e => " " + e.Key + "=\"" + e.Value + "\"")) + " }";

        private Intent Put(string name, object value)
        {
            _extras[name] = value;
            return this;
        }
    }
}
