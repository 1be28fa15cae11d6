/*
 * Draws a rate-app icon with a fill color and an inner fill color, scaled to the view. The colors
 * start from shared resource defaults and can be replaced in Init from RateAppIconView attributes.
 * OnSizeChanged records the size that OnDraw wraps in a rectangle for AppStyle.DrawRateAppIcon.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;

namespace NordeRo.GlobalBooker.CustomControl
{

    public class RateAppIconView : View
    {
        private int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconFillColor);
        private int _innerFillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconInnerFillColor);

        /// <summary>
        /// Zero before the first layout pass, so a draw before then gets a 0 by 0 rectangle.
        /// </summary>
        int _width = 0;
        int _height = 0;

        public RateAppIconView(Context context) : base(context) { Init(null, 0); }
        public RateAppIconView(Context context, IAttributeSet attrs) : base(context, attrs) { Init(attrs, 0); }
        /// <summary>
        /// defStyleAttr goes both to View and to Init, so a theme style can supply the colors.
        /// </summary>
        public RateAppIconView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(attrs, defStyleAttr); }

        protected override void OnSizeChanged(int width, int height, int oldWidth, int oldHeight)
        {
            _width = width;
            _height = height;
            base.OnSizeChanged(width, height, oldWidth, oldHeight);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            AppStyle.DrawRateAppIcon(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor, _innerFillColor);
        }

        private void Init(IAttributeSet attrs, int defStyle)
        {
            // The last argument, 0, means no default style resource acts as a further fallback.
            var a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.RateAppIconView, defStyle, 0);
            _fillColor = a.GetColor(Resource.Styleable.RateAppIconView_fillColor, _fillColor);
            _innerFillColor = a.GetColor(Resource.Styleable.RateAppIconView_innerFillColor, _innerFillColor);
            a.Recycle();
        }
    }
}
