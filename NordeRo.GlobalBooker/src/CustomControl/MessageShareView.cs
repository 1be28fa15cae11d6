/*
 * Draws a message share icon into the view's bounds with an inner fill color and a share fill
 * color. Defaults come from color resources, and Init lets XML attributes replace them.
 * OnSizeChanged keeps the size, and OnDraw passes the bounds to AppStyle.DrawMessageShare with the
 * inner fill first and the share fill second.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;

namespace NordeRo.GlobalBooker.CustomControl
{

    public class MessageShareView : View
    {
        /// <summary>
        /// The same inner fill resource is the default for each share view in this folder.
        /// </summary>
        private int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.shareIconsInnerFillColor);
        private int _shareFillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.messageShareIconFillColor);

        int _width = 0;
        int _height = 0;

        public MessageShareView(Context context) : base(context) { Init(null, 0); }
        public MessageShareView(Context context, IAttributeSet attrs) : base(context, attrs) { Init(attrs, 0); }
        public MessageShareView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(attrs, defStyleAttr); }

        protected override void OnSizeChanged(int width, int height, int oldWidth, int oldHeight)
        {
            _width = width;
            _height = height;
            base.OnSizeChanged(width, height, oldWidth, oldHeight);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            AppStyle.DrawMessageShare(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor, _shareFillColor);
        }

        private void Init(IAttributeSet attrs, int defStyle)
        {
            // A color attribute absent from both the layout and the style keeps its default.
            var a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.MessageShareView, defStyle, 0);
            _fillColor = a.GetColor(Resource.Styleable.MessageShareView_fillColor, _fillColor);
            _shareFillColor = a.GetColor(Resource.Styleable.MessageShareView_shareFillColor, _shareFillColor);
            a.Recycle();
        }
    }
}
