/*
 * Passes its size, AspectFill and one fill color to AppStyle.DrawRidePayMenuIcon. The color
 * defaults to the share app image fill resource and can be replaced only by the fillColor XML
 * attribute read at construction.
 */
using AndroidX.Core.Content;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace NordeRo.GlobalBooker.CustomControl
{
    public class RidePayView : View
    {
        /// <summary>
        /// Initialized before the constructor bodies, so it serves as the fallback in Init.
        /// </summary>
        int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.shareAppImageFillColor);
        int _width = 0;
        int _height = 0;
        
		public RidePayView(Context context) : base(context)
        {
            Init(null, 0);
        }
        
		public RidePayView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(attrs, 0);
        }
        
		public RidePayView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(attrs, defStyleAttr);
        }
        
		/// <summary>
		/// Keeps the size that OnDraw turns into its rectangle; it stays 0 by 0 until layout.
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
            AppStyle.DrawRidePayMenuIcon(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor);
        }
        
		void Init(IAttributeSet attrs, int defStyle)
        {
            TypedArray typedArray = Context.ObtainStyledAttributes(attrs, Resource.Styleable.RidePayView, defStyle, 0);
            // A missing fillColor attribute leaves the resource default in place.
            _fillColor = typedArray.GetColor(Resource.Styleable.RidePayView_fillColor, _fillColor);
            // Must come after the read, because the array cannot be used once returned.
            typedArray.Recycle();
        }
    }
}
