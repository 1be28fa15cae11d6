// Stand-in for Android.Views.Window (Mono.Android): the window of an activity or dialog. Its
// DecorView is a frame that holds the content view; the background and features are only kept.
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;

namespace Android.Views
{
    public partial class Window : Java.Lang.Object
    {
        public Window(Context context)
        {
            Context = context;
        }

        public Context Context { get; private set; }

        FrameLayout _decor;
        public View DecorView => _decor ??= new FrameLayout(Context);

        /// <summary>Puts the view in the decor view in place of the previous content.</summary>
        public void SetContentView(View view)
        {
            var decor = (FrameLayout)DecorView;
            decor.RemoveAllViews();
            if (view != null) decor.AddView(view);
        }

        public View FindViewById(int id) => DecorView.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => DecorView.FindViewById<T>(id);

        public Drawable BackgroundDrawable { get; private set; }
        public int BackgroundDrawableResource { get; private set; }

        public void SetBackgroundDrawable(Drawable drawable) => BackgroundDrawable = drawable;

        public void SetBackgroundDrawableResource(int resId) => BackgroundDrawableResource = resId;

        public bool RequestFeature(WindowFeatures featureId) => true;
    }

    public enum WindowFeatures
    {
        OptionsPanel = 0,
        NoTitle = 1,
        ActionBar = 8
    }
}
