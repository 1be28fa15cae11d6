// Stand-in for the Android.Text.Style spans (Mono.Android) that the app sets on its texts: each
// keeps the value it is given; nothing is drawn.
using System;

namespace Android.Text.Style
{
    public abstract partial class CharacterStyle : Java.Lang.Object
    {
    }

    public partial class ForegroundColorSpan : CharacterStyle
    {
        public ForegroundColorSpan(int color)
        {
            ForegroundColor = color;
        }

        public int ForegroundColor { get; private set; }
    }

    public partial class BackgroundColorSpan : CharacterStyle
    {
        public BackgroundColorSpan(int color)
        {
            BackgroundColor = color;
        }

        public int BackgroundColor { get; private set; }
    }

    public partial class RelativeSizeSpan : CharacterStyle
    {
        public RelativeSizeSpan(float proportion)
        {
            SizeChange = proportion;
        }

        public float SizeChange { get; private set; }
    }

    public partial class UnderlineSpan : CharacterStyle
    {
        public UnderlineSpan()
        {
        }
    }
}
