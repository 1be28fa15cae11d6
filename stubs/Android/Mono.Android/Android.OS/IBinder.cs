// Stand-in for Android.OS.IBinder (Mono.Android): a window token handed to the keyboard.
using Android.Runtime;

namespace Android.OS
{
    public partial interface IBinder : IJavaObject
    {
    }
}
