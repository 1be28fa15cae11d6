// Stand-in for AndroidX.Core.App.ActivityCompat (AndroidX Core): permission requests go to the
// activity, as AndroidX does on Android 6 and later.
using Android.App;
using AndroidX.Core.Content;

namespace AndroidX.Core.App
{
    public partial class ActivityCompat : ContextCompat
    {
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) =>
            activity.ShouldShowRequestPermissionRationale(permission);

        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) =>
            activity.RequestPermissions(permissions, requestCode);
    }
}
