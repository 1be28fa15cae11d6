/*
 * Draws an info icon in one color, scaled into the view. The color comes from a resource by
 * default and can be set through the InfoIconView attribute set in Init. On each draw it is passed
 * with the stored bounds to AppStyle.DrawInfoIcon.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;

namespace NordeRo.GlobalBooker.CustomControl
{

    public class InfoView : View
    {
        private int _infoIconColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.infoIconColor);

        int _width = 0;
        int _height = 0;

        public InfoView(Context context) : base(context) { Init(null, 0); }
        public InfoView(Context context, IAttributeSet attrs) : base(context, attrs) { Init(attrs, 0); }
        public InfoView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(attrs, defStyleAttr); }

        /// <summary>
        /// Layout calls this with the new size before drawing, and the stored values feed the
        /// rectangle in OnDraw.
        /// </summary>
        protected override void OnSizeChanged(int width, int height, int oldWidth, int oldHeight)
        {
            _width = width;
            _height = height;
            base.OnSizeChanged(width, height, oldWidth, oldHeight);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            AppStyle.DrawInfoIcon(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _infoIconColor);
        }

        private void Init(IAttributeSet attrs, int defStyle)
        {
            // The styleable is named InfoIconView, not InfoView, so the color is read from that
            // set's infoIconColor attribute.
            var a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.InfoIconView, defStyle, 0);
            _infoIconColor = a.GetColor(Resource.Styleable.InfoIconView_infoIconColor, _infoIconColor);
            a.Recycle();
        }
    }
}
