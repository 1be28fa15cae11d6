/*
 * Draws a Twitter share icon into the view's bounds with an inner fill color and a share fill
 * color. Both start from color resources, and Init replaces any set in XML. OnSizeChanged records
 * the size, and OnDraw passes the bounds to AppStyle.DrawTwitterShare with the inner fill first
 * and the share fill second.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;

namespace NordeRo.GlobalBooker.CustomControl
{

    public class TwitterShareView : View
    {
        private int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.shareIconsInnerFillColor);
        /// <summary>
        /// The share fill default belongs to this view alone, while the inner fill resource is
        /// shared with the other share views.
        /// </summary>
        private int _shareFillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.twitterShareIconFillColor);

        int _width = 0;
        int _height = 0;

        public TwitterShareView(Context context) : base(context) { Init(null, 0); }
        public TwitterShareView(Context context, IAttributeSet attrs) : base(context, attrs) { Init(attrs, 0); }
        public TwitterShareView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(attrs, defStyleAttr); }

        protected override void OnSizeChanged(int width, int height, int oldWidth, int oldHeight)
        {
            _width = width;
            _height = height;
            base.OnSizeChanged(width, height, oldWidth, oldHeight);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            AppStyle.DrawTwitterShare(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor, _shareFillColor);
        }

        private void Init(IAttributeSet attrs, int defStyle)
        {
            // Missing attributes fall back to the field values set above.
            var a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.TwitterShareView, defStyle, 0);
            _fillColor = a.GetColor(Resource.Styleable.TwitterShareView_fillColor, _fillColor);
            _shareFillColor = a.GetColor(Resource.Styleable.TwitterShareView_shareFillColor, _shareFillColor);
            a.Recycle();
        }
    }
}
