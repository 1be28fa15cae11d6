/*
 * Draws the user icon through AppStyle.DrawUser, filling the whole view with aspect-fill scaling
 * in a fill and an inner fill colour. Both colours default to the shared icon resources and are
 * overridden in Init by UserIconView attributes when given. OnSizeChanged caches the size that
 * OnDraw uses.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;

namespace NordeRo.GlobalBooker.CustomControl
{
    public class UserIconView : View
    {
        /// <summary>
        /// Initialised before the base constructor runs, so these are the fallbacks Init passes to
        /// GetColor.
        /// </summary>
        private int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconFillColor);
        private int _innerFillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconInnerFillColor);

        private int _width = 0;
        private int _height = 0;

        #region Constructors

        public UserIconView(Context context) : base(context)
        {
            Init(null, 0);
        }

        public UserIconView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(attrs, 0);
        }

        public UserIconView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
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
            // The bounds come from the cached size, which is zero before the first layout.
            AppStyle.DrawUser(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor, _innerFillColor);
        }

        #endregion

        private void Init(IAttributeSet attrs, int defStyle)
        {
            TypedArray a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.UserIconView, defStyle, 0);

            _fillColor = a.GetColor(Resource.Styleable.UserIconView_fillColor, _fillColor);
            _innerFillColor = a.GetColor(Resource.Styleable.UserIconView_innerFillColor, _innerFillColor);
            // No reads may follow Recycle.
            a.Recycle();
        }
    }
}
