// Stand-in for Android.Views.ViewGroup (Mono.Android): keeps its children in order; its
// LayoutParams keep the width and height they are given.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public abstract partial class ViewGroup : View, IViewParent, IViewManager
    {
        /// <summary>
        /// Android throws IllegalStateException here with this message; this stub throws
        /// InvalidOperationException.
        /// </summary>
        readonly List<View> _children = new List<View>();

        protected ViewGroup(Context context) : base(context)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int ChildCount => _children.Count;

        public DescendantFocusability DescendantFocusability { get; set; } = DescendantFocusability.BeforeDescendants;

        /// <summary>The layout parameters the inflater gives a child of this group, from the child's XML attributes.</summary>
        public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

        public int IndexOfChild(View child) => _children.IndexOf(child);

        public virtual void AddView(View child) => AddView(child, -1, child.LayoutParameters);

        public virtual void AddView(View child, int index) => AddView(child, index, child.LayoutParameters);

        public virtual void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);

        /// <summary>
        /// Android starts from GenerateDefaultLayoutParams, which groups such as LinearLayout
        /// override, and then sets the width and height; this stub always makes a plain
        /// LayoutParams.
        /// </summary>
        public virtual void AddView(View child, int width, int height) => AddView(child, -1, new LayoutParams(width, height));

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child == null) throw new ArgumentNullException(nameof(child));
            if (child.Parent != null)
                throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.LayoutParameters = @params ?? child.LayoutParameters ?? new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            // An index past the end appends the child in this stub, but Android throws
            // IndexOutOfBoundsException for it; both append for a negative index.
            if (index < 0 || index > _children.Count) _children.Add(child);
            else _children.Insert(index, child);
            child.Parent = this;
            child.Attach();
            OnViewAdded(child);
        }

        public virtual void RemoveView(View view)
        {
            int index = _children.IndexOf(view);
            if (index >= 0) RemoveViewAt(index);
        }

        public virtual void RemoveViewAt(int index)
        {
            var child = _children[index];
            _children.RemoveAt(index);
            child.Parent = null;
            child.Detach();
            OnViewRemoved(child);
        }

        public virtual void RemoveAllViews()
        {
            while (_children.Count > 0) RemoveViewAt(_children.Count - 1);
        }

        public virtual void RemoveAllViewsInLayout() => RemoveAllViews();

        public virtual void OnViewAdded(View child)
        {
        }

        public virtual void OnViewRemoved(View child)
        {
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id) return this;
            foreach (var child in _children)
            {
                var found = child.FindViewTraversal(id);
                if (found != null) return found;
            }
            return null;
        }

        public partial class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int FillParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(LayoutParams source) : this(source.Width, source.Height)
            {
            }

            public LayoutParams(Context c, IAttributeSet attrs)
            {
                // Android converts dp and sp to pixels by screen density and throws when
                // layout_width or layout_height is missing; this stub keeps the bare number
                // whatever the unit ("12dp" gives 12) and makes a missing attribute wrap_content.
                Width = ParseSize(attrs?.GetAttributeValue(AndroidNamespace, "layout_width"));
                Height = ParseSize(attrs?.GetAttributeValue(AndroidNamespace, "layout_height"));
            }

            /// <summary>match_parent/fill_parent → -1, wrap_content → -2, "12dp"/"12px"/"12" → 12; anything else → wrap_content.</summary>
            static int ParseSize(string value)
            {
                if (value == "match_parent" || value == "fill_parent") return MatchParent;
                string digits = value == null ? string.Empty : new string(value.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
                return float.TryParse(digits, NumberStyles.Float, CultureInfo.InvariantCulture, out var size) ? (int)size : WrapContent;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public partial class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public MarginLayoutParams(LayoutParams source) : base(source)
            {
                if (source is MarginLayoutParams m) SetMargins(m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin);
            }

            /// <summary>
            /// Unlike Android, this stub reads no layout_margin attributes, so margins from XML
            /// stay 0.
            /// </summary>
            public MarginLayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }

    public partial interface IViewManager
    {
    }

    public enum DescendantFocusability
    {
        BeforeDescendants = 131072,
        AfterDescendants = 262144,
        BlockDescendants = 393216
    }
}
