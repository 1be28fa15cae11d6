/*
 * Draws a login icon in one fill color, scaled to the view. The default comes from a color
 * resource, and Init replaces it with the LoginIconView fillColor attribute when that is set.
 * OnSizeChanged stores the size, and OnDraw passes both to AppStyle.DrawLogIn.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;

namespace NordeRo.GlobalBooker.CustomControl
{

    public class LoginIconView : View
    {
        private int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.loginIconFillColor);

        /// <summary>
        /// Zero until the first layout, so an early draw gets an empty rectangle.
        /// </summary>
        int _width = 0;
        int _height = 0;

        public LoginIconView(Context context) : base(context) { Init(null, 0); }
        public LoginIconView(Context context, IAttributeSet attrs) : base(context, attrs) { Init(attrs, 0); }
        public LoginIconView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(attrs, defStyleAttr); }

        protected override void OnSizeChanged(int width, int height, int oldWidth, int oldHeight)
        {
            _width = width;
            _height = height;
            base.OnSizeChanged(width, height, oldWidth, oldHeight);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            AppStyle.DrawLogIn(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor);
        }

        private void Init(IAttributeSet attrs, int defStyle)
        {
            // With attrs null and defStyle 0, as from the one-argument constructor, the color
            // stays at its resource default.
            var a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.LoginIconView, defStyle, 0);
            _fillColor = a.GetColor(Resource.Styleable.LoginIconView_fillColor, _fillColor);
            a.Recycle();
        }
    }
}
