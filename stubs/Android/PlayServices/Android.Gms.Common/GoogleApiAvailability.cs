// Stand-in for Android.Gms.Common.GoogleApiAvailability and ConnectionResult (Google Play
// services base): Play services always answer "available".
using Android.Content;

namespace Android.Gms.Common
{
    public partial class GoogleApiAvailability : Java.Lang.Object
    {
        private GoogleApiAvailability()
        {
        }

        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;

        /// <summary>
        /// Always false; the real check calls codes such as SERVICE_MISSING resolvable.
        /// </summary>
        public bool IsUserResolvableError(int errorCode) => false;

        public string GetErrorString(int errorCode) => errorCode == ConnectionResult.Success ? "SUCCESS" : "UNKNOWN_ERROR_CODE";
    }

    public sealed partial class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
    }
}
