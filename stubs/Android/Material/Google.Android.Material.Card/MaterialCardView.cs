// Stand-in for Google.Android.Material.Card.MaterialCardView (Material): a CardView.
using Android.Content;
using Android.Util;
using AndroidX.CardView.Widget;

namespace Google.Android.Material.Card
{
    public partial class MaterialCardView : CardView
    {
        /// <summary>
        /// Only a plain CardView: Material stroke, checking and ripple styling are not applied.
        /// </summary>
        public MaterialCardView(Context context) : base(context)
        {
        }

        public MaterialCardView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
