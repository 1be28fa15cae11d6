// Stand-in for AndroidX.RecyclerView.Widget.RecyclerView (AndroidX): a list with no scrolling
// window, so every item is shown. When the adapter is set or notifies a change, a layout pass is
// posted to the main looper (as Android lays out on the next frame); it creates a holder for each
// item (reusing the one already at that position when its view type matches), binds the holders
// that changed and keeps their ItemViews as the list's children, in order. Nothing is drawn.
// Host: FindViewHolderForAdapterPosition(n).ItemView.PerformClick() taps row n;
// ItemTouchHelper.SwipeItem(list, n, direction) swipes it; LayoutNow() runs a pending pass.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public partial class RecyclerView : ViewGroup
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;
        public const int NoPosition = -1;

        readonly List<ViewHolder> _holders = new List<ViewHolder>();
        readonly List<ItemDecoration> _decorations = new List<ItemDecoration>();
        readonly List<OnScrollListener> _scrollListeners = new List<OnScrollListener>();
        internal readonly List<ItemTouchHelper> TouchHelpers = new List<ItemTouchHelper>();
        Adapter _adapter;
        LayoutManager _layout;
        ItemAnimator _animator;
        bool _fullRebind, _layoutPosted, _inLayout;
        int _scrollX, _scrollY;

        public RecyclerView(Context context) : base(context)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Adapter GetAdapter() => _adapter;

        public virtual void SetAdapter(Adapter adapter)
        {
            _adapter?.Observers.Remove(this);
            foreach (var holder in _holders) holder.Owner = null;
            _holders.Clear();
            RemoveAllViews();
            _adapter = adapter;
            adapter?.Observers.Add(this);
            _fullRebind = true;
            PostLayout();
        }

        public LayoutManager GetLayoutManager() => _layout;

        public virtual void SetLayoutManager(LayoutManager layout)
        {
            // Rows are laid out with or without a layout manager. AndroidX lays out no rows until
            // one is set.
            _layout = layout;
            if (layout != null) layout.RecyclerView = this;
        }

        /// <summary>
        /// The animator is kept but never used, so changes show at once.
        /// </summary>
        public void SetItemAnimator(ItemAnimator animator) => _animator = animator;

        /// <summary>
        /// Decorations are only kept. GetItemOffsets, OnDraw and OnDrawOver are never called here,
        /// unlike AndroidX.
        /// </summary>
        public void AddItemDecoration(ItemDecoration decor) => _decorations.Add(decor);

        public void AddOnScrollListener(OnScrollListener listener) => _scrollListeners.Add(listener);

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        // ---- positions and holders ----------------------------------------------------------

        public ViewHolder FindViewHolderForAdapterPosition(int position)
        {
            // A pending layout pass runs first, so a row is found right after SetAdapter or a
            // notify. AndroidX gives only what its last layout pass left.
            LayoutNow();
            return position >= 0 && position < _holders.Count ? _holders[position] : null;
        }

        public int GetChildAdapterPosition(View child) => _holders.FirstOrDefault(h => h != null && h.ItemView == child)?.AdapterPosition ?? NoPosition;

        internal int PositionOf(ViewHolder holder) => _holders.IndexOf(holder);

        /// <summary>Removes the row views behind the list's back: their holders are lost (as on
        /// Android, where no recycler sees them go), so the next layout pass creates new ones.</summary>
        public override void RemoveAllViewsInLayout()
        {
            lock (_holders)
            {
                foreach (var holder in _holders) if (holder != null) holder.Owner = null;
                _holders.Clear();
            }
            RemoveAllViews();
            PostLayout();
        }

        // ---- scrolling: only reported to the listeners ---------------------------------------

        public void SmoothScrollBy(int dx, int dy) => ScrollByInternal(dx, dy);

        public void SmoothScrollToPosition(int position)
        {
            bool horizontal = (_layout as LinearLayoutManager)?.Orientation == Horizontal;
            var first = GetChildAt(0);
            int extent = first == null ? 0 : horizontal ? Math.Max(first.Width, first.LayoutParameters?.Width ?? 0) : Math.Max(first.Height, first.LayoutParameters?.Height ?? 0);
            // The first row's size is used for every row. With position 3 and a first row 100
            // high, the target is 300 and listeners get dy = 300 − _scrollY. No view moves, unlike
            // AndroidX.
            int target = Math.Max(0, position) * extent;
            if (horizontal) ScrollByInternal(target - _scrollX, 0);
            else ScrollByInternal(0, target - _scrollY);
        }

        void ScrollByInternal(int dx, int dy)
        {
            // One OnScrolled call carries the whole distance, and OnScrollStateChanged is never
            // called. AndroidX moves the views over several frames and reports each step.
            if (dx == 0 && dy == 0) return;
            _scrollX += dx;
            _scrollY += dy;
            foreach (var listener in _scrollListeners.ToList()) listener.OnScrolled(this, dx, dy);
        }

        // ---- adapter changes ----------------------------------------------------------------

        internal void DataSetChanged()
        {
            _fullRebind = true;
            PostLayout();
        }

        internal void ItemRangeChanged(int start, int count)
        {
            lock (_holders)
                for (int i = start; i < start + count && i < _holders.Count; i++)
                    if (_holders[i] != null) _holders[i].NeedsBind = true;
            PostLayout();
        }

        internal void ItemRangeRemoved(int start, int count)
        {
            lock (_holders)
            {
                for (int i = start; i < start + count && i < _holders.Count; i++)
                {
                    var holder = _holders[i];
                    if (holder == null) continue;
                    holder.Owner = null;
                    if (holder.ItemView.Parent == this) RemoveView(holder.ItemView);
                }
                if (start < _holders.Count) _holders.RemoveRange(start, Math.Min(count, _holders.Count - start));
            }
            PostLayout();
        }

        void PostLayout()
        {
            if (_layoutPosted) return;
            _layoutPosted = true;
            Looper.MainLooper.Post(LayoutNow, 0);
        }

        /// <summary>Runs a pending layout pass now (the host may call it before reading rows).</summary>
        public void LayoutNow()
        {
            if (!_layoutPosted || _inLayout) return;
            _layoutPosted = false;
            _inLayout = true;
            try
            {
                Layout();
            }
            finally
            {
                _inLayout = false;
            }
        }

        void Layout()
        {
            if (_adapter == null)
            {
                _holders.Clear();
                RemoveAllViews();
                return;
            }
            int count = _adapter.ItemCount;
            var recycled = new List<ViewHolder>();
            lock (_holders)
            {
                if (_fullRebind)
                {
                    foreach (var holder in _holders) if (holder != null) holder.NeedsBind = true;
                    _fullRebind = false;
                }
                while (_holders.Count > count)
                {
                    var extra = _holders[_holders.Count - 1];
                    if (extra != null) recycled.Add(extra);
                    _holders.RemoveAt(_holders.Count - 1);
                }
                while (_holders.Count < count) _holders.Add(null);
            }
            for (int i = 0; i < count; i++)
            {
                var holder = _holders[i];
                int type = _adapter.GetItemViewType(i);
                if (holder != null && holder.ItemViewType != type)
                {
                    recycled.Add(holder);
                    holder = null;
                }
                if (holder == null)
                {
                    holder = recycled.FirstOrDefault(h => h.ItemViewType == type);
                    if (holder != null) recycled.Remove(holder);
                    else
                    {
                        holder = _adapter.OnCreateViewHolder(this, type);
                        holder.ItemViewType = type;
                    }
                    holder.NeedsBind = true;
                    _holders[i] = holder;
                }
                holder.Owner = this;
                if (holder.NeedsBind)
                {
                    holder.NeedsBind = false;
                    _adapter.OnBindViewHolder(holder, i);
                }
            }
            foreach (var holder in recycled) holder.Owner = null;

            // The children are the holders' views, in adapter order.
            bool same = ChildCount == _holders.Count;
            for (int i = 0; same && i < _holders.Count; i++) same = GetChildAt(i) == _holders[i].ItemView;
            if (same) return;
            RemoveAllViews();
            foreach (var holder in _holders)
            {
                var view = holder.ItemView;
                (view.Parent as ViewGroup)?.RemoveView(view);
                // A view with no layout parameters gets match-parent width and wrap-content
                // height. AndroidX asks the layout manager, and LinearLayoutManager's default is
                // wrap-content both ways.
                var lp = view.LayoutParameters as LayoutParams ?? (view.LayoutParameters != null
                    ? new LayoutParams(view.LayoutParameters)
                    : new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
                AddView(view, lp);
            }
        }

        // ---- nested types -------------------------------------------------------------------

        public abstract partial class Adapter : Java.Lang.Object
        {
            internal readonly List<RecyclerView> Observers = new List<RecyclerView>();

            protected Adapter()
            {
            }

            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual int GetItemViewType(int position) => 0;

            public void NotifyDataSetChanged() => Each(r => r.DataSetChanged());

            public void NotifyItemChanged(int position) => Each(r => r.ItemRangeChanged(position, 1));

            public void NotifyItemRemoved(int position) => Each(r => r.ItemRangeRemoved(position, 1));

            public void NotifyItemRangeRemoved(int positionStart, int itemCount) => Each(r => r.ItemRangeRemoved(positionStart, itemCount));

            void Each(Action<RecyclerView> change)
            {
                foreach (var recycler in Observers.ToList()) change(recycler);
            }
        }

        public abstract partial class ViewHolder : Java.Lang.Object
        {
            internal RecyclerView Owner;
            internal bool NeedsBind;

            protected ViewHolder(View itemView)
            {
                ItemView = itemView ?? throw new ArgumentException("itemView may not be null");
            }

            protected ViewHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
            {
            }

            public View ItemView { get; }

            public int ItemViewType { get; internal set; }

            /// <summary>
            /// This is the current index, with no pending-update check. After NotifyItemRemoved(2),
            /// the holder at 3 reports 2 before layout, where AndroidX gives NoPosition.
            /// </summary>
            public int AdapterPosition => Owner?.PositionOf(this) ?? NoPosition;

        }

        public abstract partial class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView RecyclerView;

            public int ItemCount => RecyclerView?.GetAdapter()?.ItemCount ?? 0;
        }

        public abstract partial class ItemDecoration : Java.Lang.Object
        {
            public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state)
            {
                outRect.Set(0, 0, 0, 0);
            }

            public virtual void OnDraw(Canvas c, RecyclerView parent, State state)
            {
            }

            public virtual void OnDrawOver(Canvas c, RecyclerView parent, State state)
            {
            }
        }

        public abstract partial class ItemAnimator : Java.Lang.Object
        {
        }

        public abstract partial class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy)
            {
            }

            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState)
            {
            }
        }

        public partial class State : Java.Lang.Object
        {
        }

        public new partial class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }

            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
            }
        }
    }
}
