/*
 * Custom view that passes its size, AspectFill, an outer fill color and an inner fill color to
 * AppStyle.DrawContactNumber. Both colors begin as resource values and can be replaced by the
 * fillColor and innerFillColor XML attributes read once in Init.
 */
using AndroidX.Core.Content;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace NordeRo.GlobalBooker.CustomControl
{
    public class ContactNumberIconView : View
    {
        /// <summary>
        /// Set before the constructor bodies run, so Init can use these values as defaults.
        /// </summary>
        int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconFillColor);
        int _innerFillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconInnerFillColor);
        int _width = 0;
        int _height = 0;
        
		public ContactNumberIconView(Context context) : base(context)
        {
            Init(null, 0);
        }
        public ContactNumberIconView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(attrs, 0);
        }
        public ContactNumberIconView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(attrs, defStyleAttr);
        }
        
		/// <summary>
		/// Stores the size used by OnDraw, which draws into an empty rectangle until this first
		/// runs.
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
            AppStyle.DrawContactNumber(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor, _innerFillColor);
        }
        
		void Init(IAttributeSet attrs, int defStyle)
        {
            // A null attrs from the code-only constructor leaves the defaults in place.
            TypedArray typedArray = Context.ObtainStyledAttributes(attrs, Resource.Styleable.ContactNumberIconView, defStyle, 0);
            _fillColor = typedArray.GetColor(Resource.Styleable.ContactNumberIconView_fillColor, _fillColor);
            _innerFillColor = typedArray.GetColor(Resource.Styleable.ContactNumberIconView_innerFillColor, _innerFillColor);
            // The TypedArray is returned to the system here and is not used afterwards.
            typedArray.Recycle();
        }
    }
}
