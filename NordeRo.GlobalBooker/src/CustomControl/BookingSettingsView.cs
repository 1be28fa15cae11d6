/*
 * Custom view that hands its full size, AspectFill and two colors to
 * AppStyle.DrawBookingsSettingsIcon. The colors start from resource defaults, and Init may
 * override them from XML attributes during construction. OnSizeChanged records the size that every
 * later OnDraw uses.
 */
using AndroidX.Core.Content;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;

namespace NordeRo.GlobalBooker.CustomControl
{
    public class BookingSettingsView : View
    {
        /// <summary>
        /// Field initializers run before any constructor body, so these resource colors are in
        /// place as the fallbacks that Init passes to GetColor.
        /// </summary>
        int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconFillColor);
        int _innerFillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconInnerFillColor);
        /// <summary>
        /// Both stay 0 until the first OnSizeChanged, so a draw before layout gets an empty
        /// rectangle.
        /// </summary>
        int _width = 0;
        int _height = 0;
        
		public BookingSettingsView(Context context) : base(context)
        {
            Init(null, 0);
        }
        
		public BookingSettingsView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(attrs, 0);
        }
        
		public BookingSettingsView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(attrs, defStyleAttr);
        }
        
		protected override void OnSizeChanged(int width, int height, int oldWidth, int oldHeight)
        {
            _width = width;
            _height = height;
            base.OnSizeChanged(width, height, oldWidth, oldHeight);
        }
        
		protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            AppStyle.DrawBookingsSettingsIcon(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor, _innerFillColor);
        }
        
		void Init(IAttributeSet attrs, int defStyle)
        {
            // The single-argument constructor passes null attrs, so no XML values are present and
            // the resource defaults normally stand.
            TypedArray typedArray = Context.ObtainStyledAttributes(attrs, Resource.Styleable.BookingSettingsView, defStyle, 0);
            _fillColor = typedArray.GetColor(Resource.Styleable.BookingSettingsView_fillColor, _fillColor);
            _innerFillColor = typedArray.GetColor(Resource.Styleable.BookingSettingsView_innerFillColor, _innerFillColor);
            // Recycle hands the TypedArray back to the system, so it must not be read after this
            // point.
            typedArray.Recycle();
        }
    }
}
