// Stand-in for AndroidX.RecyclerView.Widget.DividerItemDecoration and DefaultItemAnimator
// (AndroidX): kept by the list; there is no drawing or animation here.
using Android.Content;

namespace AndroidX.RecyclerView.Widget
{
    public partial class DividerItemDecoration : RecyclerView.ItemDecoration
    {
        public const int Horizontal = RecyclerView.Horizontal;
        public const int Vertical = RecyclerView.Vertical;

        public DividerItemDecoration(Context context, int orientation)
        {
            Orientation = orientation;
        }

        public int Orientation { get; set; }
    }

    public partial class SimpleItemAnimator : RecyclerView.ItemAnimator
    {
    }

    public partial class DefaultItemAnimator : SimpleItemAnimator
    {
    }
}
