/*
 * Passes its size, AspectFill and a single fill color to AppStyle.DrawCircleView. The color comes
 * from a resource default, the fillColor XML attribute, or SetFillColor, in that order of
 * application.
 */
using AndroidX.Core.Content;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace NordeRo.GlobalBooker.CustomControl
{
    public class CircleView : View
    {
        int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.shareAppImageFillColor);
        int _width = 0;
        int _height = 0;
        
		public CircleView(Context context) : base(context)
        {
            Init(null, 0);
        }
        public CircleView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(attrs, 0);
        }
        public CircleView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(attrs, defStyleAttr);
        }
        /// <summary>
        /// Only stores the color, and no redraw is requested here, so the new color appears on the
        /// next OnDraw.
        /// </summary>
        public void SetFillColor(int color)
        {
            _fillColor = color;
        }
        /// <summary>
        /// Keeps the size for OnDraw; before the first call both values stay 0.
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
            AppStyle.DrawCircleView(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor);
        }
        void Init(IAttributeSet attrs, int defStyle)
        {
            // defStyle lets a style resource supply fillColor, and the current field value is the
            // fallback when nothing does.
            TypedArray typedArray = Context.ObtainStyledAttributes(attrs, Resource.Styleable.CircleView, defStyle, 0);
            _fillColor = typedArray.GetColor(Resource.Styleable.CircleView_fillColor, _fillColor);
            typedArray.Recycle();
        }
    }
}
