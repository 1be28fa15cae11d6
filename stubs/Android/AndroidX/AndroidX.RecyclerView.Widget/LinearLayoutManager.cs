// Stand-in for AndroidX.RecyclerView.Widget.LinearLayoutManager and GridLayoutManager (AndroidX):
// they keep their orientation; every item is shown, so nothing else is laid out.
using Android.Content;

namespace AndroidX.RecyclerView.Widget
{
    public partial class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = RecyclerView.Horizontal;
        public const int Vertical = RecyclerView.Vertical;

        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            Orientation = orientation;
        }

        public virtual int Orientation { get; set; }
    }

    public partial class GridLayoutManager : LinearLayoutManager
    {
        // One span per row is all the app asks for; spans are not laid out here.
        public GridLayoutManager(Context context, int spanCount) : base(context, Vertical, false)
        {
        }
    }
}
