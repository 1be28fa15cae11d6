// Stand-in for Android.Content.PM.PackageManager, Permission and ScreenOrientation (Mono.Android).
// The stand-in device is a phone with a camera; every permission is granted.
namespace Android.Content.PM
{
    public partial class PackageManager : Java.Lang.Object
    {
        public const string FeatureCamera = "android.hardware.camera";
        public const string FeatureTelephony = "android.hardware.telephony";

        public bool HasSystemFeature(string name) => name == FeatureCamera || name == FeatureTelephony;
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1
    }
}
