// Stand-in for Android.Widget.ListView (Mono.Android): when its adapter is set or notified it makes
// a row view for every item (nothing scrolls off).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public partial class ListView : ViewGroup
    {
        IListAdapter _adapter;

        public ListView(Context context) : base(context)
        {
        }

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected ListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public IListAdapter Adapter
        {
            get => _adapter;
            set
            {
                // Only a BaseAdapter is watched for changes here, while Android registers a
                // data-set observer on any adapter.
                if (_adapter is BaseAdapter old) old.DataSetChanged -= Populate;
                _adapter = value;
                if (_adapter is BaseAdapter now) now.DataSetChanged += Populate;
                Populate();
            }
        }

        void Populate()
        {
            RemoveAllViews();
            if (_adapter == null) return;
            for (int i = 0; i < _adapter.Count; i++)
            {
                // convertView is always null here, so no row is recycled, unlike Android.
                var row = _adapter.GetView(i, null, this);
                if (row != null) AddView(row);
            }
        }
    }

    public partial interface IListAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract partial class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        internal event Action DataSetChanged;

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual void NotifyDataSetChanged() => DataSetChanged?.Invoke();
    }

    public abstract partial class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position) => null;
    }
}
