/*
 * Draws an email share icon that fills the view's bounds, using an inner fill color and a share
 * fill color. Resource defaults are set in field initializers, and Init swaps in any XML attribute
 * values. OnSizeChanged keeps the size, and OnDraw sends it with both colors to
 * AppStyle.DrawEmailShare.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;

namespace NordeRo.GlobalBooker.CustomControl
{

    public class EmailShareView : View
    {
        private int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.shareIconsInnerFillColor);
        /// <summary>
        /// Default for the share fill; it is replaced only if the layout or style sets
        /// shareFillColor.
        /// </summary>
        private int _shareFillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.emailShareIconFillColor);

        int _width = 0;
        int _height = 0;

        /// <summary>
        /// Constructors without attrs pass null and 0, so only the resource defaults apply.
        /// </summary>
        public EmailShareView(Context context) : base(context) { Init(null, 0); }
        public EmailShareView(Context context, IAttributeSet attrs) : base(context, attrs) { Init(attrs, 0); }
        public EmailShareView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(attrs, defStyleAttr); }

        protected override void OnSizeChanged(int width, int height, int oldWidth, int oldHeight)
        {
            _width = width;
            _height = height;
            base.OnSizeChanged(width, height, oldWidth, oldHeight);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            AppStyle.DrawEmailShare(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor, _shareFillColor);
        }

        private void Init(IAttributeSet attrs, int defStyle)
        {
            // Each GetColor below keeps the current field value when its attribute is absent.
            var a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.EmailShareView, defStyle, 0);
            _fillColor = a.GetColor(Resource.Styleable.EmailShareView_fillColor, _fillColor);
            _shareFillColor = a.GetColor(Resource.Styleable.EmailShareView_shareFillColor, _shareFillColor);
            a.Recycle();
        }
    }
}
