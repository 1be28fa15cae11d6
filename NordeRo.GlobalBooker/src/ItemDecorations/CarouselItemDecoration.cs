/*
 * Adds a fixed gap to the right of every carousel item except the last, which spaces the items
 * horizontally.
 */
namespace NordeRo.GlobalBooker.ItemDecorations
{
    using Android.Graphics;
    using Android.Views;
    using AndroidX.RecyclerView.Widget;

    public class CarouselItemDecoration : RecyclerView.ItemDecoration
    {
        private readonly int _horizontalSpaceWidth;
        public CarouselItemDecoration(int horizontalSpaceWidth)
        {
            _horizontalSpaceWidth = horizontalSpaceWidth;
        }
        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            var position = parent.GetChildAdapterPosition(view);
            var itemCount = parent.GetLayoutManager()?.ItemCount;
            base.GetItemOffsets(outRect, view, parent, state);
            // A null layout manager makes itemCount null, so the lifted comparison is false and no
            // gap is set.
            if (position < itemCount - 1)
                outRect.Right = _horizontalSpaceWidth;
        }
    }
}
