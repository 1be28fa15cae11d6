/*
 * Draws a work location icon in two colors across the view's bounds, using the same default color
 * resources as HomeFavouriteView. Init applies any fillColor or innerFillColor set in XML.
 * OnSizeChanged stores the size, and OnDraw passes the bounds and both colors to
 * AppStyle.DrawWorkLocation.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;

namespace NordeRo.GlobalBooker.CustomControl
{

    public class WorkFavouriteView : View
    {
        private int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.addressFavoriteIconFillColor);
        private int _innerFillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.addressFavoriteIconInnerFillColor);

        /// <summary>
        /// Set only by OnSizeChanged, so both stay zero before the first layout.
        /// </summary>
        int _width = 0;
        int _height = 0;

        public WorkFavouriteView(Context context) : base(context) { Init(null, 0); }
        public WorkFavouriteView(Context context, IAttributeSet attrs) : base(context, attrs) { Init(attrs, 0); }
        public WorkFavouriteView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(attrs, defStyleAttr); }

        protected override void OnSizeChanged(int width, int height, int oldWidth, int oldHeight)
        {
            _width = width;
            _height = height;
            base.OnSizeChanged(width, height, oldWidth, oldHeight);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            // The rectangle spans the whole view from its top-left corner, so padding is not
            // subtracted.
            AppStyle.DrawWorkLocation(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor, _innerFillColor);
        }

        private void Init(IAttributeSet attrs, int defStyle)
        {
            // With attrs null, as from the one-argument constructor, both colors keep their
            // resource defaults.
            var a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.WorkFavouriteView, defStyle, 0);
            _fillColor = a.GetColor(Resource.Styleable.WorkFavouriteView_fillColor, _fillColor);
            _innerFillColor = a.GetColor(Resource.Styleable.WorkFavouriteView_innerFillColor, _innerFillColor);
            a.Recycle();
        }
    }
}
