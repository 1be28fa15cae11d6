// Stand-in for Android.Graphics.ColorFilter, BlendModeColorFilter, BlendMode and PorterDuff.Mode
// (Mono.Android): a filter keeps its colour and mode.
namespace Android.Graphics
{
    public partial class ColorFilter : Java.Lang.Object
    {
    }

    public enum BlendMode
    {
        SrcIn = 6
    }

    public partial class BlendModeColorFilter : ColorFilter
    {
        public BlendModeColorFilter(Color color, BlendMode mode)
        {
            Color = color;
            Mode = mode;
        }

        public Color Color { get; }
        public BlendMode Mode { get; }
    }

    public partial class PorterDuff : Java.Lang.Object
    {
        // Java enum PorterDuff.Mode.
        public sealed partial class Mode : Java.Lang.Object
        {
            private Mode()
            {
            }

            /// <summary>
            /// Only SrcIn exists here; Android's PorterDuff.Mode has many more modes, such as
            /// SrcOver and Multiply.
            /// </summary>
            public static Mode SrcIn { get; } = new Mode();
        }
    }

    public partial class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode)
        {
            Color = color;
            Mode = mode;
        }

        public Color Color { get; }
        public PorterDuff.Mode Mode { get; }
    }
}
