// Stand-in for Android.Graphics.Drawables.Drawable, BitmapDrawable and ColorDrawable (Mono.Android):
// a drawable keeps its bounds, colour filter and what it shows; drawing does nothing.
using Android.Graphics;

namespace Android.Graphics.Drawables
{
    public abstract partial class Drawable : Java.Lang.Object
    {
        public Rect Bounds { get; } = new Rect();

        public ColorFilter ColorFilter { get; private set; }

        public virtual int IntrinsicHeight => -1;

        public virtual int IntrinsicWidth => -1;

        public virtual Drawable Mutate() => this;

        public void SetBounds(int left, int top, int right, int bottom) => Bounds.Set(left, top, right, bottom);

        public virtual void SetColorFilter(ColorFilter colorFilter) => ColorFilter = colorFilter;

        public void SetColorFilter(Color color, PorterDuff.Mode mode) => SetColorFilter(new PorterDuffColorFilter(color, mode));

        public virtual void Draw(Canvas canvas)
        {
        }
    }

    public partial class BitmapDrawable : Drawable
    {
        /// <summary>
        /// The resources argument is ignored, so intrinsic sizes are the bitmap's own; Android
        /// scales them to the resources' screen density.
        /// </summary>
        public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }

        public override int IntrinsicHeight => Bitmap?.Height ?? -1;

        public override int IntrinsicWidth => Bitmap?.Width ?? -1;
    }

    public partial class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }
}
