// Stand-in for AndroidX.Preference.PreferenceManager (AndroidX Preference): the app's default
// shared preferences, the file named after its package.
using Android.Content;

namespace AndroidX.Preference
{
    public partial class PreferenceManager : Java.Lang.Object
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context) =>
            context.GetSharedPreferences(context.PackageName + "_preferences", FileCreationMode.Private);
    }
}
