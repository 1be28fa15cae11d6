/*
 * Custom view that draws via AppStyle.DrawCreditStatusIcon using its own size, AspectFill and two
 * colors. The colors come from the icon fill resources unless the fillColor or innerFillColor XML
 * attributes override them during construction, and there is no method to change them later.
 */
using AndroidX.Core.Content;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace NordeRo.GlobalBooker.CustomControl
{
    public class CreditStatusView : View
    {
        /// <summary>
        /// These initializers run ahead of the constructors, which lets Init fall back to them.
        /// </summary>
        int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconFillColor);
        int _innerFillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconInnerFillColor);
        int _width = 0;
        int _height = 0;
        
		public CreditStatusView(Context context) : base(context)
        {
            Init(null, 0);
        }
        
		public CreditStatusView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(attrs, 0);
        }
        
		public CreditStatusView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(attrs, defStyleAttr);
        }
        
		/// <summary>
		/// Records the size that OnDraw turns into the drawing rectangle; it stays 0 by 0 until
		/// layout.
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
            AppStyle.DrawCreditStatusIcon(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor, _innerFillColor);
        }
        
		void Init(IAttributeSet attrs, int defStyle)
        {
            // The attributes come from the CreditStatusView styleable, and a missing attribute
            // keeps the field's current value.
            TypedArray typedArray = Context.ObtainStyledAttributes(attrs, Resource.Styleable.CreditStatusView, defStyle, 0);
            _fillColor = typedArray.GetColor(Resource.Styleable.CreditStatusView_fillColor, _fillColor);
            _innerFillColor = typedArray.GetColor(Resource.Styleable.CreditStatusView_innerFillColor, _innerFillColor);
            // Recycle must come after both reads, because the array is unusable once it is
            // returned.
            typedArray.Recycle();
        }
    }
}
