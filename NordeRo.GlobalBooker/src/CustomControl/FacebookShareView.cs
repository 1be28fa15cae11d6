/*
 * Draws a Facebook share icon into the view's bounds with an inner fill color and a share fill
 * color. Both start from color resources, and Init replaces either one if it is set in XML.
 * OnSizeChanged records the size, and OnDraw calls AppStyle.DrawFacebookShare.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;

namespace NordeRo.GlobalBooker.CustomControl
{

    public class FacebookShareView : View
    {
        private int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.shareIconsInnerFillColor);
        private int _shareFillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.facebookShareIconFillColor);

        int _width = 0;
        int _height = 0;

        public FacebookShareView(Context context) : base(context) { Init(null, 0); }
        public FacebookShareView(Context context, IAttributeSet attrs) : base(context, attrs) { Init(attrs, 0); }
        public FacebookShareView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(attrs, defStyleAttr); }

        protected override void OnSizeChanged(int width, int height, int oldWidth, int oldHeight)
        {
            _width = width;
            _height = height;
            base.OnSizeChanged(width, height, oldWidth, oldHeight);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            // The share color is passed before the inner fill color here, the reverse of the order
            // in EmailShareView, MessageShareView and TwitterShareView.
            AppStyle.DrawFacebookShare(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _shareFillColor, _fillColor);
        }

        private void Init(IAttributeSet attrs, int defStyle)
        {
            // Attributes missing from the layout or the given style leave the resource defaults in
            // place.
            var a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.FacebookShareView, defStyle, 0);
            _fillColor = a.GetColor(Resource.Styleable.FacebookShareView_fillColor, _fillColor);
            _shareFillColor = a.GetColor(Resource.Styleable.FacebookShareView_shareFillColor, _shareFillColor);
            a.Recycle();
        }
    }
}
