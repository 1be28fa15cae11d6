/*
 * Draws a home location icon in two colors across the view's bounds. Defaults come from the
 * address favourite color resources, which WorkFavouriteView also uses, and Init lets XML
 * attributes override them. OnSizeChanged stores the size, and OnDraw passes it to
 * AppStyle.DrawHomeLocation.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;

namespace NordeRo.GlobalBooker.CustomControl
{

    public class HomeFavouriteView : View
    {
        private int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.addressFavoriteIconFillColor);
        private int _innerFillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.addressFavoriteIconInnerFillColor);

        int _width = 0;
        int _height = 0;

        /// <summary>
        /// Each constructor ends in Init, so attribute overrides apply however the view is created.
        /// </summary>
        public HomeFavouriteView(Context context) : base(context) { Init(null, 0); }
        public HomeFavouriteView(Context context, IAttributeSet attrs) : base(context, attrs) { Init(attrs, 0); }
        public HomeFavouriteView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(attrs, defStyleAttr); }

        protected override void OnSizeChanged(int width, int height, int oldWidth, int oldHeight)
        {
            _width = width;
            _height = height;
            base.OnSizeChanged(width, height, oldWidth, oldHeight);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            // The rectangle covers the whole view from its top-left corner, with no padding
            // subtracted, and is rebuilt on every draw.
            AppStyle.DrawHomeLocation(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor, _innerFillColor);
        }

        private void Init(IAttributeSet attrs, int defStyle)
        {
            var a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.HomeFavouriteView, defStyle, 0);
            _fillColor = a.GetColor(Resource.Styleable.HomeFavouriteView_fillColor, _fillColor);
            _innerFillColor = a.GetColor(Resource.Styleable.HomeFavouriteView_innerFillColor, _innerFillColor);
            // No reads may follow Recycle.
            a.Recycle();
        }
    }
}
