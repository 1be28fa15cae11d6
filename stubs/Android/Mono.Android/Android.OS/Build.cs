// Stand-in for Android.OS.Build and BuildVersionCodes (Mono.Android): the device runs Android 13.
namespace Android.OS
{
    public partial class Build : Java.Lang.Object
    {
        public partial class VERSION : Java.Lang.Object
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }

    public enum BuildVersionCodes
    {
        O = 26,
        Q = 29,
        Tiramisu = 33
    }
}
