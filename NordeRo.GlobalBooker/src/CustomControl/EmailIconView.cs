/*
 * Draws an email icon scaled into the view's bounds with two colors. Defaults come from app color
 * resources, and each constructor lets XML attributes override them through Init. OnSizeChanged
 * stores the bounds, and OnDraw passes them with both colors to AppStyle.DrawEmailIcon.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;

namespace NordeRo.GlobalBooker.CustomControl
{

    public class EmailIconView : View
    {
        /// <summary>
        /// Field initializers run before any constructor body, so these defaults are already set
        /// when Init uses them as fallbacks.
        /// </summary>
        private int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconFillColor);
        private int _innerFillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconInnerFillColor);

        /// <summary>
        /// Zero until the first OnSizeChanged, so an earlier draw gets an empty rectangle.
        /// </summary>
        int _width = 0;
        int _height = 0;

        public EmailIconView(Context context) : base(context) { Init(null, 0); }
        public EmailIconView(Context context, IAttributeSet attrs) : base(context, attrs) { Init(attrs, 0); }
        public EmailIconView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(attrs, defStyleAttr); }

        protected override void OnSizeChanged(int width, int height, int oldWidth, int oldHeight)
        {
            _width = width;
            _height = height;
            base.OnSizeChanged(width, height, oldWidth, oldHeight);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            AppStyle.DrawEmailIcon(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor, _innerFillColor);
        }

        private void Init(IAttributeSet attrs, int defStyle)
        {
            var a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.EmailIconView, defStyle, 0);
            _fillColor = a.GetColor(Resource.Styleable.EmailIconView_fillColor, _fillColor);
            _innerFillColor = a.GetColor(Resource.Styleable.EmailIconView_innerFillColor, _innerFillColor);
            // Recycle must follow the last read from the TypedArray.
            a.Recycle();
        }
    }
}
