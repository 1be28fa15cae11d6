// Stand-in for Android.Widget.ImageView (Mono.Android): keeps the bitmap, drawable or resource id
// it was last given; nothing is drawn.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
    public partial class ImageView : Android.Views.View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>The bitmap last set with SetImageBitmap (null after another kind of image is set).</summary>
        public Bitmap ImageBitmap { get; private set; }
        public Drawable Drawable { get; private set; }
        /// <summary>The drawable resource id last set with SetImageResource (0 after another kind of image is set).</summary>
        public int ImageResource { get; private set; }

        public virtual void SetImageBitmap(Bitmap bm)
        {
            ImageBitmap = bm;
            Drawable = null;
            ImageResource = 0;
        }

        public virtual void SetImageDrawable(Drawable drawable)
        {
            ImageBitmap = null;
            Drawable = drawable;
            ImageResource = 0;
        }

        public virtual void SetImageResource(int resId)
        {
            ImageBitmap = null;
            Drawable = null;
            ImageResource = resId;
        }
    }
}
