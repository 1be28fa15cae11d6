// Stand-in for Android.Graphics.Typeface and TypefaceStyle (Mono.Android): only the style values.
namespace Android.Graphics
{
    public partial class Typeface : Java.Lang.Object
    {
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3
    }
}
