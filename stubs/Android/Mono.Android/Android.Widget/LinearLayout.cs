// Stand-in for Android.Widget.LinearLayout (Mono.Android): a view group that keeps its orientation;
// nothing is measured.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public partial class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (attrs?.GetAttributeValue(AndroidNamespace, "orientation") == "vertical") Orientation = Orientation.Vertical;
        }

        /// <summary>
        /// This stub ignores the style arguments, which Android applies.
        /// </summary>
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs)
        {
        }

        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Orientation Orientation { get; set; } = Orientation.Horizontal;
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }
}
