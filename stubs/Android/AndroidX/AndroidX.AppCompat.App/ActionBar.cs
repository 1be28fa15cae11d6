// Stand-in for AndroidX.AppCompat.App.ActionBar (AndroidX): the support action bar over a Toolbar.
// Its home (up) button reaches the activity's OnOptionsItemSelected with Android.Resource.Id.Home.
using Android.Graphics.Drawables;
using Android.Views;
using AndroidX.AppCompat.Widget;

namespace AndroidX.AppCompat.App
{
    public partial class ActionBar : Java.Lang.Object
    {
        public const int HomeId = 16908332;

        internal ActionBar(AppCompatActivity activity, Toolbar toolbar)
        {
            Toolbar = toolbar;
            toolbar.HomeAction = () => activity.OnOptionsItemSelected(new MenuItemImpl(HomeId));
        }

        internal Toolbar Toolbar { get; }

        public bool DisplayHomeAsUpEnabled { get; private set; }

        public Drawable HomeAsUpIndicator { get; private set; }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => DisplayHomeAsUpEnabled = showHomeAsUp;

        public void SetHomeAsUpIndicator(Drawable indicator) => HomeAsUpIndicator = indicator;
    }
}
