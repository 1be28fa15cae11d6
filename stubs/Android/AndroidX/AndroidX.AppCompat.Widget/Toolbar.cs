// Stand-in for AndroidX.AppCompat.Widget.Toolbar (AndroidX): a view group for the screen's title
// bar. Its navigation (up/menu) button is pressed with PerformNavigationClick (the host): the
// NavigationClick handlers run, else the support action bar's home item reaches the activity.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace AndroidX.AppCompat.Widget
{
    public partial class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context)
        {
        }

        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<NavigationClickEventArgs> NavigationClick;

        // Set while this toolbar is an activity's support action bar.
        internal Action HomeAction;

        /// <summary>Presses the navigation button; false when nothing handles it.</summary>
        public bool PerformNavigationClick()
        {
            if (NavigationClick != null)
            {
                NavigationClick(this, new NavigationClickEventArgs(this));
                return true;
            }
            if (HomeAction == null) return false;
            HomeAction();
            return true;
        }

        public partial class NavigationClickEventArgs : EventArgs
        {
            public NavigationClickEventArgs(View view)
            {
                View = view;
            }

            public View View { get; }
        }
    }
}
