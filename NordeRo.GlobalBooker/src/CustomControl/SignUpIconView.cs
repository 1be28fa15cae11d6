/*
 * Draws the sign-up icon filling the view in a single colour, unlike the icon views that take a
 * fill and an inner colour. The colour starts as the signUpIconFillColor resource and is
 * overridden by the SignupIconView fillColor attribute when present. OnDraw passes the last size
 * from OnSizeChanged as bounds.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;

namespace NordeRo.GlobalBooker.CustomControl
{
    public class SignUpIconView : View
    {
        /// <summary>
        /// Assigned before the base constructor runs, so Init sees this default as its fallback.
        /// </summary>
        private int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.signUpIconFillColor);

        private int _width = 0;
        private int _height = 0;

        #region Constructors

        public SignUpIconView(Context context) : base(context)
        {
            Init(null, 0);
        }

        public SignUpIconView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(attrs, 0);
        }

        public SignUpIconView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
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
            AppStyle.DrawSignUp(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor);
        }

        #endregion

        private void Init(IAttributeSet attrs, int defStyle)
        {
            // Only fillColor is read, because there is no inner colour to override.
            TypedArray a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.SignupIconView, defStyle, 0);

            _fillColor = a.GetColor(Resource.Styleable.SignupIconView_fillColor, _fillColor);
            // Recycle ends use of the TypedArray.
            a.Recycle();
        }
    }
}
