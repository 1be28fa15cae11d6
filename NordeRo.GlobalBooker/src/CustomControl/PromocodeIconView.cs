/*
 * Draws the promo code icon across the whole view with AppStyle.DrawPromocode, using aspect-fill
 * resizing. Its two colours default to the shared icon colours and may be replaced by
 * PromocodeIconView attributes, which every constructor reads through Init. The last size from
 * OnSizeChanged becomes the drawing rectangle.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;

namespace NordeRo.GlobalBooker.CustomControl
{
    public class PromocodeIconView : View
    {
        private int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconFillColor);
        private int _innerFillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconInnerFillColor);

        /// <summary>
        /// These stay zero until the first layout, so a draw before then gets an empty rectangle.
        /// </summary>
        private int _width = 0;
        private int _height = 0;

        #region Constructors

        public PromocodeIconView(Context context) : base(context)
        {
            Init(null, 0);
        }

        public PromocodeIconView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(attrs, 0);
        }

        public PromocodeIconView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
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
            AppStyle.DrawPromocode(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor, _innerFillColor);
        }

        #endregion

        private void Init(IAttributeSet attrs, int defStyle)
        {
            TypedArray a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.PromocodeIconView, defStyle, 0);

            // Each colour falls back to its current field value; with no innerFillColor attribute,
            // for example, the iconInnerFillColor resource colour stays.
            _fillColor = a.GetColor(Resource.Styleable.PromocodeIconView_fillColor, _fillColor);
            _innerFillColor = a.GetColor(Resource.Styleable.PromocodeIconView_innerFillColor, _innerFillColor);
            // Recycled as soon as both colours are copied out.
            a.Recycle();
        }
    }
}
