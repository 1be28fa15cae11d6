/*
 * Draws a search icon with a fill color and an inner fill color inside the view's bounds. Despite
 * its name, it derives directly from View and is separate from Android's search widget. Defaults
 * come from resources, and Init applies XML overrides. OnSizeChanged stores the size, and OnDraw
 * calls AppStyle.DrawSearchIcon.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;

namespace NordeRo.GlobalBooker.CustomControl
{

    public class SearchView : View
    {
        private int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconFillColor);
        private int _innerFillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconInnerFillColor);

        int _width = 0;
        int _height = 0;

        public SearchView(Context context) : base(context) { Init(null, 0); }
        public SearchView(Context context, IAttributeSet attrs) : base(context, attrs) { Init(attrs, 0); }
        public SearchView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(attrs, defStyleAttr); }

        protected override void OnSizeChanged(int width, int height, int oldWidth, int oldHeight)
        {
            _width = width;
            _height = height;
            base.OnSizeChanged(width, height, oldWidth, oldHeight);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            AppStyle.DrawSearchIcon(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor, _innerFillColor);
        }

        private void Init(IAttributeSet attrs, int defStyle)
        {
            // Reads this app's SearchView styleable, and any missing attributes keep the defaults.
            var a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.SearchView, defStyle, 0);
            _fillColor = a.GetColor(Resource.Styleable.SearchView_fillColor, _fillColor);
            _innerFillColor = a.GetColor(Resource.Styleable.SearchView_innerFillColor, _innerFillColor);
            a.Recycle();
        }
    }
}
