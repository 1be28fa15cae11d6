/*
 * Draws the graphic from AppStyle.DrawFacebook, scaled into the view, with a text color and a
 * button color. Defaults come from color resources, and Init overrides them from XML attributes.
 * OnSizeChanged saves the bounds, and OnDraw passes the bounds, text color and button color, in
 * that order, to AppStyle.DrawFacebook.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;

namespace NordeRo.GlobalBooker.CustomControl
{

    public class FacebookLoginIconView : View
    {
        private int _textColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.loggedFacebookIconButtonTextColor);
        private int _buttonColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.loggedFacebookIconButtonColor);

        int _width = 0;
        int _height = 0;

        public FacebookLoginIconView(Context context) : base(context) { Init(null); }
        public FacebookLoginIconView(Context context, IAttributeSet attrs) : base(context, attrs) { Init(attrs); }
        /// <summary>
        /// Here defStyleAttr reaches the base View but is not passed to Init, so a default style
        /// cannot supply these two colors.
        /// </summary>
        public FacebookLoginIconView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(attrs); }

        protected override void OnSizeChanged(int width, int height, int oldWidth, int oldHeight)
        {
            _width = width;
            _height = height;
            base.OnSizeChanged(width, height, oldWidth, oldHeight);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            AppStyle.DrawFacebook(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _textColor, _buttonColor);
        }

        private void Init(IAttributeSet attrs)
        {
            // This overload reads only the layout attributes and the theme, with no default style.
            var a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.FacebookLoginIconView);
            _textColor = a.GetColor(Resource.Styleable.FacebookLoginIconView_textColor, _textColor);
            _buttonColor = a.GetColor(Resource.Styleable.FacebookLoginIconView_buttonColor, _buttonColor);
            a.Recycle();
        }
    }
}
