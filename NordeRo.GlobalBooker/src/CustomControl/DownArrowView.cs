/*
 * Passes its size, AspectFill and one color to AppStyle.DrawDownArrowCanvas. The color starts from
 * a resource value, may be replaced by the fillColor XML attribute at construction, and can be
 * changed later with SetFillColor.
 */
using AndroidX.Core.Content;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace NordeRo.GlobalBooker.CustomControl
{
    public class DownArrowView : View
    {
        int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.homeScreenDownArrowColor);

        int _width = 0;
        int _height = 0;
        
		public DownArrowView(Context context) : base(context)
        {
            Init(null, 0);
        }
        
		public DownArrowView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(attrs, 0);
        }
        
		public DownArrowView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(attrs, defStyleAttr);
        }
        
		/// <summary>
		/// Changes only the stored color; the new color shows once the view is next drawn, since
		/// nothing here calls Invalidate.
		/// </summary>
		public void SetFillColor(int color)
        {
            _fillColor = color;
        }
        
		/// <summary>
		/// Until this first runs, OnDraw works with a 0 by 0 rectangle.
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
            AppStyle.DrawDownArrowCanvas(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor);
        }
        
		void Init(IAttributeSet attrs, int defStyle)
        {
            // The current field value is the fallback when no fillColor attribute or style value
            // exists.
            TypedArray typedArray = Context.ObtainStyledAttributes(attrs, Resource.Styleable.DownArrowView, defStyle, 0);
            _fillColor = typedArray.GetColor(Resource.Styleable.DownArrowView_fillColor, _fillColor);
            typedArray.Recycle();
        }
    }
}
