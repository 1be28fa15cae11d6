// Stand-in for Android.Content.Intent (Mono.Android), for the screens: string extras (the push data
// that the "WLAPushData" local broadcast carries; the texts that the Share screen sends to other
// apps) and the send actions with their MIME type.
namespace Android.Content
{
    public partial class Intent
    {
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";

        private string _mimeType;

        public Intent PutExtra(string name, string value) => Put(name, value);

        public string GetStringExtra(string name) =>
            _extras.TryGetValue(name, out var value) ? value as string : null;

        public Intent SetType(string type)
        {
            _mimeType = type;
            return this;
        }
    }
}
