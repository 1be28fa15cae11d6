// Stand-in for AndroidX.RecyclerView.Widget.ItemTouchHelper (AndroidX): attaches a swipe/drag
// Callback to a list. There is no touch screen: the host swipes a row with SwipeItem, which asks
// the callback's movement flags and runs the callback as a finished swipe would.
using System;
using System.Linq;
using Android.Graphics;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public partial class ItemTouchHelper : RecyclerView.ItemDecoration
    {
        public const int Left = 4, Right = 8, Start = 16, End = 32;
        public const int ActionStateIdle = 0, ActionStateSwipe = 1, ActionStateDrag = 2;

        readonly Callback _callback;
        RecyclerView _recyclerView;

        public ItemTouchHelper(Callback callback)
        {
            _callback = callback;
        }

        public void AttachToRecyclerView(RecyclerView recyclerView)
        {
            _recyclerView?.TouchHelpers.Remove(this);
            _recyclerView = recyclerView;
            recyclerView?.TouchHelpers.Add(this);
        }

        /// <summary>Swipes row <paramref name="position"/> of the list to Left or Right (host);
        /// false when no helper lets that row be swiped that way.</summary>
        public static bool SwipeItem(RecyclerView recyclerView, int position, int direction)
        {
            var holder = recyclerView.FindViewHolderForAdapterPosition(position);
            if (holder == null) return false;
            foreach (var helper in recyclerView.TouchHelpers.ToList())
                if (helper.Swipe(holder, direction)) return true;
            return false;
        }

        bool Swipe(RecyclerView.ViewHolder holder, int direction)
        {
            int swipeFlags = (_callback.GetMovementFlags(_recyclerView, holder) >> 8) & 0xff;
            // Left is taken as Start and Right as End, as in a left-to-right layout. AndroidX
            // swaps them in a right-to-left layout.
            int relative = direction == Left ? Start : direction == Right ? End : 0;
            int reported;
            if ((swipeFlags & direction) != 0) reported = direction;
            else if (relative != 0 && (swipeFlags & relative) != 0) reported = relative;
            else return false;

            var canvas = new Canvas();
            float dX = direction == Left ? -holder.ItemView.Width : holder.ItemView.Width, dY = 0;
            _callback.OnSelectedChanged(holder, ActionStateSwipe);
            // Each draw callback runs once, at the full offset with isCurrentlyActive true.
            // AndroidX calls them on every frame of the gesture and of the settle animation.
            _callback.OnChildDraw(canvas, _recyclerView, holder, dX, dY, ActionStateSwipe, true);
            _callback.OnChildDrawOver(canvas, _recyclerView, holder, dX, dY, ActionStateSwipe, true);
            _callback.OnSelectedChanged(null, ActionStateIdle);
            _callback.OnSwiped(holder, reported);
            _callback.ClearView(_recyclerView, holder);
            return true;
        }

        public abstract partial class Callback : Java.Lang.Object
        {
            public static IItemTouchUIUtil DefaultUIUtil { get; } = new ItemTouchUIUtil();

            public static int MakeMovementFlags(int dragFlags, int swipeFlags) =>
                MakeFlag(ActionStateIdle, swipeFlags | dragFlags) | MakeFlag(ActionStateSwipe, swipeFlags) | MakeFlag(ActionStateDrag, dragFlags);

            static int MakeFlag(int actionState, int directions) => directions << (actionState * 8);

            public abstract int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder);

            public abstract bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target);

            public abstract void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction);

            public virtual void OnSelectedChanged(RecyclerView.ViewHolder viewHolder, int actionState)
            {
                if (viewHolder != null) DefaultUIUtil.OnSelected(viewHolder.ItemView);
            }

            public virtual void ClearView(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder) => DefaultUIUtil.ClearView(viewHolder.ItemView);

            public virtual void OnChildDraw(Canvas c, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive) =>
                DefaultUIUtil.OnDraw(c, recyclerView, viewHolder.ItemView, dX, dY, actionState, isCurrentlyActive);

            public virtual void OnChildDrawOver(Canvas c, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive) =>
                DefaultUIUtil.OnDrawOver(c, recyclerView, viewHolder.ItemView, dX, dY, actionState, isCurrentlyActive);
        }

        public abstract partial class SimpleCallback : Callback
        {
            readonly int _dragDirs, _swipeDirs;

            protected SimpleCallback(int dragDirs, int swipeDirs)
            {
                _dragDirs = dragDirs;
                _swipeDirs = swipeDirs;
            }

            public override int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder) =>
                MakeMovementFlags(_dragDirs, _swipeDirs);
        }

        // Moving a row's view with the finger; nothing moves on this screen, so nothing is kept.
        sealed class ItemTouchUIUtil : Java.Lang.Object, IItemTouchUIUtil
        {
            /// <summary>
            /// This method and ClearView are empty here. AndroidX's default util translates the row
            /// view by dX and dY and raises its elevation while it is active, and its ClearView
            /// resets both.
            /// </summary>
            public void OnDraw(Canvas c, RecyclerView recyclerView, View view, float dX, float dY, int actionState, bool isCurrentlyActive)
            {
            }

            public void OnDrawOver(Canvas c, RecyclerView recyclerView, View view, float dX, float dY, int actionState, bool isCurrentlyActive)
            {
            }

            public void ClearView(View view)
            {
            }

            public void OnSelected(View view)
            {
            }
        }
    }

    public partial interface IItemTouchUIUtil
    {
        void OnDraw(Canvas c, RecyclerView recyclerView, View view, float dX, float dY, int actionState, bool isCurrentlyActive);

        void OnDrawOver(Canvas c, RecyclerView recyclerView, View view, float dX, float dY, int actionState, bool isCurrentlyActive);

        void ClearView(View view);

        void OnSelected(View view);
    }
}
