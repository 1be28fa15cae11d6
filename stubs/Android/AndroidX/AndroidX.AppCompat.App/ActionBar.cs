// Stand-in for AndroidX.AppCompat.App.ActionBar (AndroidX): the support action bar over a Toolbar.
// With home-as-up shown, the toolbar's navigation button reaches the activity's
// OnOptionsItemSelected with the item Android.Resource.Id.Home.
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.AppCompat.Widget;

namespace AndroidX.AppCompat.App
{
    public partial class ActionBar : Java.Lang.Object
    {
        readonly Toolbar _toolbar;

        internal ActionBar(AppCompatActivity activity, Toolbar toolbar)
        {
            _toolbar = toolbar;
            toolbar.HomeAction = () => activity.OnOptionsItemSelected(new MenuItemImpl(Android.Resource.Id.Home));
        }

        public Drawable HomeAsUpIndicator { get; private set; }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => _toolbar.ShowsNavigation = showHomeAsUp;

        public void SetHomeAsUpIndicator(Drawable indicator) => HomeAsUpIndicator = indicator;
    }
}
