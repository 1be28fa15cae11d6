/*
 * Draws a disclaimer icon in two colours, scaled to fill the view. The colours start from app
 * colour resources and can be overridden by DisclaimerIconView XML attributes, read once in Init.
 * OnSizeChanged records the size that OnDraw passes as the drawing rectangle.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;

namespace NordeRo.GlobalBooker.CustomControl
{
    public class DisclaimerIconView : View
    {
        /// <summary>
        /// Field initializers run before the base constructor, so these defaults already hold when
        /// Init uses them as fallbacks.
        /// </summary>
        private int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconFillColor);
        private int _innerFillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconInnerFillColor);

        private int _width = 0;
        private int _height = 0;

        #region Constructors

        public DisclaimerIconView(Context context) : base(context)
        {
            Init(null, 0);
        }

        public DisclaimerIconView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(attrs, 0);
        }

        public DisclaimerIconView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(attrs, defStyleAttr);
        }

        #endregion

        #region Drawings

        protected override void OnSizeChanged(int width, int height, int oldWidth, int oldHeight)
        {
            _width = width;
            _height = height;
            base.OnSizeChanged(width, height, oldWidth, oldHeight);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            // The rectangle is anchored at the top-left with the stored size, so a draw before the
            // first size change gets a 0 by 0 rectangle.
            AppStyle.DrawDisclaimerIcon(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor, _innerFillColor);
        }

        #endregion

        private void Init(IAttributeSet attrs, int defStyle)
        {
            TypedArray a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.DisclaimerIconView, defStyle, 0);

            _fillColor = a.GetColor(Resource.Styleable.DisclaimerIconView_fillColor, _fillColor);
            _innerFillColor = a.GetColor(Resource.Styleable.DisclaimerIconView_innerFillColor, _innerFillColor);
            // The TypedArray must be recycled after reading and not used again.
            a.Recycle();
        }
    }
}
