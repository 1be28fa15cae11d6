// Stand-in for Android.Views.View (Mono.Android): keeps its state (id, visibility, enabled, size,
// padding, tag, layout parameters…), raises its events as plain C# events and draws nothing.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public partial class View : Java.Lang.Object
    {
        public const int NoId = -1;

        internal const string AndroidNamespace = "http://schemas.android.com/apk/res/android";

        public View(Context context)
        {
            Context = context;
        }

        /// <summary>Takes android:id, visibility, enabled, clickable, focusable and tag from the XML attributes.</summary>
        public View(Context context, IAttributeSet attrs) : this(context)
        {
            if (attrs == null) return;
            int id = ResourceTable.Resolve(attrs.GetAttributeValue(AndroidNamespace, "id"));
            if (id != 0) Id = id;
            switch (attrs.GetAttributeValue(AndroidNamespace, "visibility"))
            {
                case "invisible": Visibility = ViewStates.Invisible; break;
                case "gone": Visibility = ViewStates.Gone; break;
            }
            if (attrs.GetAttributeValue(AndroidNamespace, "enabled") == "false") Enabled = false;
            if (attrs.GetAttributeValue(AndroidNamespace, "clickable") is string clickable) Clickable = clickable == "true";
            if (attrs.GetAttributeValue(AndroidNamespace, "focusable") == "true") Focusable = true;
            if (attrs.GetAttributeValue(AndroidNamespace, "tag") is string tag) Tag = ResolveString(tag);
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs)
        {
        }

        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Context Context { get; private set; }

        public Resources Resources => Context?.Resources;

        public virtual int Id { get; set; } = NoId;

        public IViewParent Parent { get; internal set; }

        public View RootView
        {
            get
            {
                View view = this;
                while (view.Parent is View parent) view = parent;
                return view;
            }
        }

        ViewStates _visibility = ViewStates.Visible;
        public virtual ViewStates Visibility
        {
            get => _visibility;
            set => _visibility = value;
        }

        public bool IsShown
        {
            get
            {
                for (View view = this; view != null; view = view.Parent as View)
                    if (view.Visibility != ViewStates.Visible) return false;
                return true;
            }
        }

        public virtual bool Enabled { get; set; } = true;
        public virtual bool Clickable { get; set; }
        public virtual bool Selected { get; set; }
        public virtual bool Focusable { get; set; }
        public bool IsFocused { get; private set; }
        public virtual float Alpha { get; set; } = 1f;
        public bool IsInEditMode => false;

        public virtual Java.Lang.Object Tag { get; set; }

        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }

        // Size as the host last laid it out; there is no measuring here, so it stays 0 unless a caller sets it.
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right => Left + Width;
        public int Bottom => Top + Height;

        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public Drawable Background { get; set; }

        /// <summary>The colour last set with SetBackgroundColor (0 when none).</summary>
        public int BackgroundColor { get; private set; }

        public ColorStateList BackgroundTintList { get; set; }

        public virtual void SetBackgroundColor(Color color)
        {
            BackgroundColor = color;
            Background = new ColorDrawable(color);
        }

        public virtual void SetBackgroundResource(int resid) => BackgroundResource = resid;

        /// <summary>The drawable resource id last set with SetBackgroundResource.</summary>
        public int BackgroundResource { get; private set; }

        public int MinimumWidth { get; private set; }
        public int MinimumHeight { get; private set; }
        public void SetMinimumWidth(int minWidth) => MinimumWidth = minWidth;
        public void SetMinimumHeight(int minHeight) => MinimumHeight = minHeight;

        public int ScrollX { get; set; }
        public int ScrollY { get; set; }
        public int ScrollBarFadeDuration { get; set; }

        /// <summary>No window manager here: the keyboard calls that take it need nothing from it.</summary>
        public IBinder WindowToken => null;

        public bool Post(Action action) => new Handler(Looper.MainLooper).Post(action);

        public bool PostDelayed(Action action, long delayMillis) => new Handler(Looper.MainLooper).PostDelayed(action, delayMillis);

        IOnTouchListener _touchListener;

        public void SetOnTouchListener(IOnTouchListener l) => _touchListener = l;

        EventHandler _click;

        /// <summary>Raised by a tap; adding a handler makes the view clickable, as in Xamarin.</summary>
        public event EventHandler Click
        {
            add { _click += value; Clickable = true; }
            remove { _click -= value; }
        }

        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        /// <summary>A tap: raises Click; false when nobody listens.</summary>
        public virtual bool PerformClick()
        {
            if (_click == null) return false;
            _click(this, EventArgs.Empty);
            return true;
        }

        public bool CallOnClick() => PerformClick();

        /// <summary>Hands a touch to the Touch event, then to OnTouchEvent, as Android dispatches it.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (_touchListener != null && Enabled && _touchListener.OnTouch(this, e)) return true;
            if (Touch != null && Enabled)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled) return true;
            }
            return OnTouchEvent(e);
        }

        /// <summary>A clickable view takes the touch; lifting the finger performs the click.</summary>
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (!Clickable) return false;
            if (Enabled && e?.Action == MotionEventActions.Up) PerformClick();
            return true;
        }

        /// <summary>
        /// The host's finger on this view: touch down and up go to the view, then, while nobody takes
        /// them, to each parent in turn (as a touch on a plain text inside a clickable row reaches the row).
        /// Returns whether some view took the touch.
        /// </summary>
        public bool Tap()
        {
            for (View view = this; view != null; view = view.Parent as View)
            {
                if (!view.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 0, 0, MetaKeyStates.None))) continue;
                view.DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Up, 0, 0, MetaKeyStates.None));
                return true;
            }
            return false;
        }

        public bool RequestFocus()
        {
            if (!IsFocused)
            {
                IsFocused = true;
                OnFocusChanged(true);
            }
            return true;
        }

        public virtual void ClearFocus()
        {
            if (IsFocused)
            {
                IsFocused = false;
                OnFocusChanged(false);
            }
        }

        void OnFocusChanged(bool hasFocus)
        {
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true, hasFocus));
        }

        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;

        public View FindViewById(int id)
        {
            if (id == NoId) return null;
            return FindViewTraversal(id);
        }

        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        /// <summary>An attribute's text: "@string/name" gives the string resource, anything else is taken as written.</summary>
        internal static string ResolveString(string value)
        {
            if (value == null || !value.StartsWith("@")) return value;
            var name = ResourceTable.GetName(ResourceTable.Resolve(value));
            return (name != null ? ResourceTable.GetValue(name.Value.Type, name.Value.Name) : null) ?? value;
        }

        /// <summary>This view and every view below it, in tree order.</summary>
        public IEnumerable<View> Descendants()
        {
            yield return this;
            if (this is ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++)
                    foreach (var view in group.GetChildAt(i).Descendants())
                        yield return view;
        }

        public void Invalidate()
        {
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        public virtual void Draw(Canvas canvas)
        {
            OnDraw(canvas);
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        /// <summary>Places the view (the host or a test may call it); raises OnSizeChanged when the size changes.</summary>
        public void Layout(int l, int t, int r, int b)
        {
            int oldWidth = Width, oldHeight = Height;
            bool changed = Left != l || Top != t || Width != r - l || Height != b - t;
            Left = l;
            Top = t;
            Width = r - l;
            Height = b - t;
            if (oldWidth != Width || oldHeight != Height) OnSizeChanged(Width, Height, oldWidth, oldHeight);
            OnLayout(changed, l, t, r, b);
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        /// <summary>Called by the inflater once this view's children from the layout are added.</summary>
        protected virtual void OnFinishInflate()
        {
        }

        internal void FinishInflate() => OnFinishInflate();

        protected virtual void OnAttachedToWindow()
        {
        }

        protected virtual void OnDetachedFromWindow()
        {
        }

        internal void Attach() => OnAttachedToWindow();
        internal void Detach() => OnDetachedFromWindow();

        public partial interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public partial class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; private set; }
        }

        public partial class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool handled, bool hasFocus) { Handled = handled; HasFocus = hasFocus; }
            public bool Handled { get; set; }
            public bool HasFocus { get; private set; }
        }
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public partial interface IViewParent
    {
    }
}
