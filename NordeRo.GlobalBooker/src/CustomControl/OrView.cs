/*
 * Draws an "or" graphic in a view color and a text color, scaled to the view's bounds. Both
 * defaults come from color resources, and Init overrides them from the OrView attributes.
 * OnSizeChanged saves the size, and OnDraw passes it to AppStyle.DrawOrView.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;

namespace NordeRo.GlobalBooker.CustomControl
{

    public class OrView : View
    {
        private int _textColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.orIconTextColor);
        private int _viewColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.orIconFillColor);

        int _width = 0;
        int _height = 0;

        /// <summary>
        /// All three constructors end in Init, so defaults are overridden the same way whichever
        /// path creates the view.
        /// </summary>
        public OrView(Context context) : base(context) { Init(null, 0); }
        public OrView(Context context, IAttributeSet attrs) : base(context, attrs) { Init(attrs, 0); }
        public OrView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(attrs, defStyleAttr); }

        protected override void OnSizeChanged(int width, int height, int oldWidth, int oldHeight)
        {
            _width = width;
            _height = height;
            base.OnSizeChanged(width, height, oldWidth, oldHeight);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            // The argument order differs from the field order above: the view color comes before
            // the text color.
            AppStyle.DrawOrView(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _viewColor, _textColor);
        }

        private void Init(IAttributeSet attrs, int defStyle)
        {
            var a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.OrView, defStyle, 0);
            _textColor = a.GetColor(Resource.Styleable.OrView_textColor, _textColor);
            _viewColor = a.GetColor(Resource.Styleable.OrView_viewColor, _viewColor);
            a.Recycle();
        }
    }
}
