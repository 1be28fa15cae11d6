// Stand-in for AndroidX.AppCompat.Widget.Toolbar (AndroidX): the screen's title bar. Its navigation
// (up/menu) button is a child view with the id android:id/home, shown once the support action bar
// over it has SetDisplayHomeAsUpEnabled(true); tapping it (or PerformNavigationClick) runs the
// NavigationClick handlers, else the activity's OnOptionsItemSelected with the home item.
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.AppCompat.Widget
{
    public partial class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context)
        {
            AddView(new NavigationButton(this));
        }

        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            AddView(new NavigationButton(this));
        }

        public event EventHandler<NavigationClickEventArgs> NavigationClick;

        // Set by the support action bar over this toolbar.
        internal Action HomeAction;
        internal bool ShowsNavigation;

        /// <summary>Presses the navigation button (host); false when it is not shown.</summary>
        public bool PerformNavigationClick()
        {
            if (!ShowsNavigation) return false;
            if (NavigationClick != null) NavigationClick(this, new NavigationClickEventArgs(this));
            else HomeAction?.Invoke();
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

        sealed class NavigationButton : ImageView
        {
            readonly Toolbar _toolbar;

            public NavigationButton(Toolbar toolbar) : base(toolbar.Context)
            {
                _toolbar = toolbar;
                Id = Android.Resource.Id.Home;
                Clickable = true;
                Click += (sender, e) => toolbar.PerformNavigationClick();
            }

            public override ViewStates Visibility
            {
                get => _toolbar.ShowsNavigation ? base.Visibility : ViewStates.Gone;
                set => base.Visibility = value;
            }
        }
    }
}
