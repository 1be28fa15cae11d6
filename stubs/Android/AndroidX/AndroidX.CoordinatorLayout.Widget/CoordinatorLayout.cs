// Stand-in for AndroidX.CoordinatorLayout.Widget.CoordinatorLayout (AndroidX): a frame-like group;
// the behaviours that move its children are not run here.
using Android.Content;
using Android.Util;
using Android.Views;

namespace AndroidX.CoordinatorLayout.Widget
{
    public partial class CoordinatorLayout : ViewGroup
    {
        public CoordinatorLayout(Context context) : base(context)
        {
        }

        public CoordinatorLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
