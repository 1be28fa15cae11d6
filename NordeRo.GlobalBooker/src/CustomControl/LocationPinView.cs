/*
 * Draws a user location pin filled with a three-stop gradient across the view's bounds.
 * OnSizeChanged stores the size. Each OnDraw parses three color strings from string resources and
 * hands them, with fixed stop positions, to AppStyle.DrawUserLocation. Init reads a fillColor
 * attribute into _fillColor.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace NordeRo.GlobalBooker.CustomControl
{

    public class LocationPinView : View
    {
        private int _fillColor = 17170432;

        int _width = 0;
        int _height = 0;

        public LocationPinView(Context context) : base(context) { Init(null, 0); }
        public LocationPinView(Context context, IAttributeSet attrs) : base(context, attrs) { Init(attrs, 0); }
        public LocationPinView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(attrs, defStyleAttr); }

        protected override void OnSizeChanged(int width, int height, int oldWidth, int oldHeight)
        {
            _width = width;
            _height = height;
            base.OnSizeChanged(width, height, oldWidth, oldHeight);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            // The color strings are parsed on every draw, and Color.ParseColor throws if a
            // resource string is not a valid color.
            var colors = new[]
            {
                Color.ParseColor(Resources.GetString(Resource.String.locationPinOuterFillColorOne)).ToArgb(),
                Color.ParseColor(Resources.GetString(Resource.String.locationPinOuterFillColorTwo)).ToArgb(),
                Color.ParseColor(Resources.GetString(Resource.String.locationPinOuterFillColorThree)).ToArgb()
            };
            // Stops pair with the colors by index: the first color at 0, the second at 0.38 and
            // the third at 1.
            var positions = new[] { 0, 0.38f, 1 };
            AppStyle.DrawUserLocation(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, new PaintCodeGradient(colors, positions));
        }

        private void Init(IAttributeSet attrs, int defStyle)
        {
            var a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.LocationPinView, defStyle, 0);
            _fillColor = a.GetColor(Resource.Styleable.LocationPinView_fillColor, _fillColor);
            a.Recycle();
        }
    }
}
