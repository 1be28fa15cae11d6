// Stand-in for AndroidX.CardView.Widget.CardView (AndroidX): a frame with rounded corners, which
// are not drawn here.
using Android.Content;
using Android.Util;
using Android.Widget;

namespace AndroidX.CardView.Widget
{
    public partial class CardView : FrameLayout
    {
        public CardView(Context context) : base(context)
        {
        }

        public CardView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
