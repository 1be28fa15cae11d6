// Stand-in for Android.Util.DisplayMetrics (Mono.Android): the stand-in device's screen size.
namespace Android.Util
{
    public partial class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; } = 1080;

        public int HeightPixels { get; set; } = 1920;
    }
}
