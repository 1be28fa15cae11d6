// Stand-in for Android.Widget.Button (Mono.Android): a clickable text view.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
    public partial class Button : TextView
    {
        public Button(Context context) : base(context)
        {
            Clickable = true;
        }

        /// <summary>A button is clickable unless its XML says android:clickable="false".</summary>
        public Button(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Clickable = attrs?.GetAttributeValue(AndroidNamespace, "clickable") != "false";
        }

        /// <summary>
        /// This stub ignores defStyleAttr and defStyleRes, which Android uses to apply a style.
        /// </summary>
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs)
        {
        }

        public Button(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs)
        {
        }

        protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
