/*
 * Draws a privacy policy icon in a fill color and an inner fill color across the view's bounds. It
 * shares its default color resources with EmailIconView, RateAppIconView and SearchView, and Init
 * lets XML attributes override them. OnSizeChanged stores the size, and OnDraw calls
 * AppStyle.DrawPrivacyPolicyIcon.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;

namespace NordeRo.GlobalBooker.CustomControl
{

    public class PrivacyPolicyIconView : View
    {
        /// <summary>
        /// Initialized before the constructors run, so Init can pass these values as fallbacks.
        /// </summary>
        private int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconFillColor);
        private int _innerFillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconInnerFillColor);

        int _width = 0;
        int _height = 0;

        public PrivacyPolicyIconView(Context context) : base(context) { Init(null, 0); }
        public PrivacyPolicyIconView(Context context, IAttributeSet attrs) : base(context, attrs) { Init(attrs, 0); }
        public PrivacyPolicyIconView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(attrs, defStyleAttr); }

        protected override void OnSizeChanged(int width, int height, int oldWidth, int oldHeight)
        {
            _width = width;
            _height = height;
            base.OnSizeChanged(width, height, oldWidth, oldHeight);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            // A new rectangle is built from the stored size on each draw, starting at the top-left
            // corner with no padding.
            AppStyle.DrawPrivacyPolicyIcon(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor, _innerFillColor);
        }

        private void Init(IAttributeSet attrs, int defStyle)
        {
            var a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.PrivacyPolicyIconView, defStyle, 0);
            _fillColor = a.GetColor(Resource.Styleable.PrivacyPolicyIconView_fillColor, _fillColor);
            _innerFillColor = a.GetColor(Resource.Styleable.PrivacyPolicyIconView_innerFillColor, _innerFillColor);
            // The TypedArray must not be read after this.
            a.Recycle();
        }
    }
}
