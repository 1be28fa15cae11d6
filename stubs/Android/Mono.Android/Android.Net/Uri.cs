// Stand-in for Android.Net.Uri, ConnectivityManager and NetworkInfo (Mono.Android). The stand-in
// device is always online.
namespace Android.Net
{
    public sealed partial class Uri : Java.Lang.Object
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
        }

        /// <summary>
        /// Parse keeps the string as given, while Android's Uri.parse throws on a null string.
        /// </summary>
        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => _text;
    }

    public partial class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo { get; } = new NetworkInfo();
    }

    public partial class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected => true;
    }
}
