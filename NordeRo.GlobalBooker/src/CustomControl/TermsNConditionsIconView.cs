/*
 * Draws the terms and conditions icon with AppStyle.DrawTermsNConditionIcon, scaled with aspect
 * fill to the view's full size. Fill and inner fill colours begin as the shared icon colour
 * resources. Each constructor then calls Init, which overrides either colour only if the
 * TermsNConditionsIconView attribute set supplies it. The size is kept from OnSizeChanged for
 * OnDraw.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;

namespace NordeRo.GlobalBooker.CustomControl
{
    public class TermsNConditionsIconView : View
    {
        private int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconFillColor);
        private int _innerFillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconInnerFillColor);

        /// <summary>
        /// Written in OnSizeChanged and read by OnDraw, so they hold 0 until the first layout.
        /// </summary>
        private int _width = 0;
        private int _height = 0;

        #region Constructors

        public TermsNConditionsIconView(Context context) : base(context)
        {
            Init(null, 0);
        }

        public TermsNConditionsIconView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(attrs, 0);
        }

        public TermsNConditionsIconView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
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
            // The rectangle always starts at the view's top-left corner and spans the full stored
            // size, with no padding applied.
            AppStyle.DrawTermsNConditionIcon(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor, _innerFillColor);
        }

        #endregion

        private void Init(IAttributeSet attrs, int defStyle)
        {
            TypedArray a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.TermsNConditionsIconView, defStyle, 0);

            _fillColor = a.GetColor(Resource.Styleable.TermsNConditionsIconView_fillColor, _fillColor);
            _innerFillColor = a.GetColor(Resource.Styleable.TermsNConditionsIconView_innerFillColor, _innerFillColor);
            // The TypedArray is recycled once both colours are read.
            a.Recycle();
        }
    }
}
