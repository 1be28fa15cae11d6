// Stand-in for AndroidX.DrawerLayout.Widget.DrawerLayout (AndroidX): the content plus a drawer
// (the child with layout_gravity start/left/end/right). Open and close switch the drawer between
// visible and invisible (as Android leaves a closed drawer) and tell the drawer listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace AndroidX.DrawerLayout.Widget
{
    public partial class DrawerLayout : ViewGroup
    {
        public const int StateIdle = 0, StateDragging = 1, StateSettling = 2;

        readonly List<IDrawerListener> _listeners = new List<IDrawerListener>();

        public DrawerLayout(Context context) : base(context)
        {
        }

        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public override void OnViewAdded(View child)
        {
            base.OnViewAdded(child);
            if (GravityOf(child) != 0) child.Visibility = ViewStates.Invisible;
        }

        public void AddDrawerListener(IDrawerListener listener) => _listeners.Add(listener);

        /// <summary>
        /// A gravity with no matching drawer does nothing here, unlike AndroidX, which throws
        /// IllegalArgumentException.
        /// </summary>
        public void OpenDrawer(int gravity) => SetOpen(FindDrawer(gravity), true);

        public void CloseDrawers()
        {
            for (int i = 0; i < ChildCount; i++)
                if (GravityOf(GetChildAt(i)) != 0) SetOpen(GetChildAt(i), false);
        }

        void SetOpen(View drawer, bool open)
        {
            if (drawer == null || (drawer.Visibility == ViewStates.Visible) == open) return;
            // No animation runs, so each listener gets one slide at exactly 0 or 1. On Android a
            // drawer being dragged or settling reports many slide offsets.
            foreach (var listener in _listeners.ToList()) listener.OnDrawerStateChanged(StateSettling);
            drawer.Visibility = open ? ViewStates.Visible : ViewStates.Invisible;
            foreach (var listener in _listeners.ToList())
            {
                listener.OnDrawerSlide(drawer, open ? 1f : 0f);
                if (open) listener.OnDrawerOpened(drawer);
                else listener.OnDrawerClosed(drawer);
                listener.OnDrawerStateChanged(StateIdle);
            }
        }

        // Start and Left are the same side here (left-to-right), as are End and Right.
        View FindDrawer(int gravity)
        {
            int side = Side(gravity);
            for (int i = 0; i < ChildCount; i++)
                if (Side(GravityOf(GetChildAt(i))) == side && side != 0) return GetChildAt(i);
            return null;
        }

        static int GravityOf(View child) => (child.LayoutParameters as LayoutParams)?.Gravity ?? 0;

        static int Side(int gravity) => (gravity & 0x7) == 3 ? 3 : (gravity & 0x7) == 5 ? 5 : 0;

        public partial interface IDrawerListener
        {
            void OnDrawerClosed(View drawerView);

            void OnDrawerOpened(View drawerView);

            void OnDrawerSlide(View drawerView, float slideOffset);

            void OnDrawerStateChanged(int newState);
        }

        public new partial class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                // Only the four plain words are read. A combined value such as "start|top" leaves
                // Gravity at 0, so the child is treated as content, whereas Android parses gravity
                // flags.
                switch (attrs?.GetAttributeValue("http://schemas.android.com/apk/res/android", "layout_gravity"))
                {
                    case "start": Gravity = 8388611; break;
                    case "left": Gravity = 3; break;
                    case "end": Gravity = 8388613; break;
                    case "right": Gravity = 5; break;
                }
            }

            public int Gravity { get; set; }
        }
    }
}
