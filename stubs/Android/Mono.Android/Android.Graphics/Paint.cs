// Stand-in for Android.Graphics.Paint (Mono.Android): keeps the colour, style, flags, stroke width
// and shader it is given; nothing is drawn.
using System;

namespace Android.Graphics
{
    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
        FilterBitmap = 2,
        Dither = 4
    }

    public partial class Paint : Java.Lang.Object
    {
        // Java enum Paint.Style.
        public sealed partial class Style : Java.Lang.Object
        {
            private readonly string _name;

            private Style(string name)
            {
                _name = name;
            }

            public static Style Fill { get; } = new Style("FILL");
            public static Style Stroke { get; } = new Style("STROKE");
            public static Style FillAndStroke { get; } = new Style("FILL_AND_STROKE");

            public override string ToString() => _name;
        }

        private Style _style = Style.Fill;

        public Paint()
        {
        }

        public Color Color { get; set; } = Color.Black;

        /// <summary>
        /// A new or reset paint here has no flags set, while Android's Paint has FilterBitmap among
        /// its default flags.
        /// </summary>
        public PaintFlags Flags { get; set; }

        public float StrokeWidth { get; set; }

        public Shader Shader { get; private set; }

        public void SetStyle(Style style) => _style = style;

        public Style GetStyle() => _style;

        public Shader SetShader(Shader shader)
        {
            Shader = shader;
            return shader;
        }

        public void Reset()
        {
            Color = Color.Black;
            Flags = 0;
            StrokeWidth = 0;
            Shader = null;
            _style = Style.Fill;
        }
    }
}
