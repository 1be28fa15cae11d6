// Stand-in for Android.Resource (Mono.Android), the Device's part: the ids of an alert dialog's
// buttons (android:id/button1 and button2, see AlertController), so the screen names them and a tap finds them.
namespace Android
{
    public sealed partial class Resource
    {
        public sealed partial class Id
        {
            public const int Button1 = 16908313;
            public const int Button2 = 16908314;
        }
    }
}
