/*
 * Draws a password icon that fills the view via AppStyle.DrawPassword, using a fill and an inner
 * fill colour. Defaults come from the shared icon colour resources. PasswordIconView attributes
 * from XML or the given style replace them once in Init, and OnSizeChanged stores the size that
 * OnDraw uses as bounds.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;

namespace NordeRo.GlobalBooker.CustomControl
{
    public class PasswordIconView : View
    {
        /// <summary>
        /// These are set before any constructor body runs, so Init can pass them as the values
        /// GetColor returns when an attribute is absent.
        /// </summary>
        private int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconFillColor);
        private int _innerFillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconInnerFillColor);

        private int _width = 0;
        private int _height = 0;

        #region Constructors

        public PasswordIconView(Context context) : base(context)
        {
            Init(null, 0);
        }

        public PasswordIconView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(attrs, 0);
        }

        public PasswordIconView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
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
            AppStyle.DrawPassword(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor, _innerFillColor);
        }

        #endregion

        private void Init(IAttributeSet attrs, int defStyle)
        {
            // attrs is null when the view is built in code with only a Context, and defStyle 0
            // means no default style attribute is consulted.
            TypedArray a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.PasswordIconView, defStyle, 0);

            _fillColor = a.GetColor(Resource.Styleable.PasswordIconView_fillColor, _fillColor);
            _innerFillColor = a.GetColor(Resource.Styleable.PasswordIconView_innerFillColor, _innerFillColor);
            // Returns the TypedArray to the pool, so it must not be read afterwards.
            a.Recycle();
        }
    }
}
