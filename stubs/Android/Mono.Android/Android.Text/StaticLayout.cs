// Stand-in for Android.Text.Layout, StaticLayout and TextPaint (Mono.Android): a text layout keeps
// the text, paint and width it is made with; nothing is measured or drawn.
namespace Android.Text
{
    public abstract partial class Layout : Java.Lang.Object
    {
        protected Layout(string text, TextPaint paint, int width, Alignment align)
        {
            Text = text;
            Paint = paint;
            Width = width;
        }

        public string Text { get; private set; }
        public TextPaint Paint { get; private set; }
        public int Width { get; private set; }

        public virtual void Draw(Android.Graphics.Canvas c)
        {
        }

        public enum Alignment
        {
            AlignNormal,
            AlignOpposite,
            AlignCenter
        }
    }

    public partial class StaticLayout : Layout
    {
        public StaticLayout(string source, TextPaint paint, int width, Alignment align, float spacingmult, float spacingadd, bool includepad)
            : base(source, paint, width, align)
        {
        }
    }

    public partial class TextPaint : Android.Graphics.Paint
    {
        public TextPaint()
        {
        }
    }
}
