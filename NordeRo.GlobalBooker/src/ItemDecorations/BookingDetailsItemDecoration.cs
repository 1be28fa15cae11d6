/*
 * Draws a divider drawable over the list after every row except the last one. The divider spans
 * the RecyclerView's width inside its left and right padding.
 */
namespace NordeRo.GlobalBooker.ItemDecorations
{
    using Android.Content;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using AndroidX.Core.Content;
    using AndroidX.RecyclerView.Widget;

    public class BookingDetailsItemDecoration : RecyclerView.ItemDecoration
    {
        private readonly Drawable _divider;

        public BookingDetailsItemDecoration(Context context)
        {
            _divider = ContextCompat.GetDrawable(context, Resource.Drawable.booking_details_divider);
        }

        public override void OnDrawOver(Canvas canvas, RecyclerView parent, RecyclerView.State state)
        {
            var left = parent.PaddingLeft;
            var right = parent.Width - parent.PaddingRight;
            var childCount = parent.GetAdapter()?.ItemCount;
            // childCount is the adapter's item count, not the number of attached views. If the
            // adapter is null, the comparison is false and nothing is drawn.
            for (var i = 0; i < childCount; i++)
            {
                if (i == childCount - 1)
                    break;

                var child = parent.GetChildAt(i);
                // Past the attached children GetChildAt returns null, which ends the loop.
                if (child == null) break;

                var params1 = (RecyclerView.LayoutParams)child.LayoutParameters;
                // The divider begins below the child's bottom margin and is as tall as the
                // drawable's intrinsic height.
                var top = child.Bottom + params1.BottomMargin;
                var bottom = top + _divider.IntrinsicHeight;
                _divider.SetBounds(left, top, right, bottom);
                _divider.Draw(canvas);
            }
        }
    }
}
