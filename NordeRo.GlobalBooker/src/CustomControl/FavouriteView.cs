/*
 * Custom view that passes its size, AspectFill and an outer and inner color to
 * AppStyle.DrawFavouriteLocation. Both colors default to the address favourite icon resources and
 * can be overridden only by XML attributes read once during construction.
 */
using AndroidX.Core.Content;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace NordeRo.GlobalBooker.CustomControl
{
    public class FavouriteView : View
    {
        /// <summary>
        /// Assigned before any constructor body runs, so Init can use them as fallbacks.
        /// </summary>
        int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.addressFavoriteIconFillColor);
        int _innerFillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.addressFavoriteIconInnerFillColor);
        int _width = 0;
        int _height = 0;
        
		public FavouriteView(Context context) : base(context)
        {
            Init(null, 0);
        }
        
		public FavouriteView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(attrs, 0);
        }
        
		public FavouriteView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(attrs, defStyleAttr);
        }
        
		/// <summary>
		/// Records the view size for OnDraw; before layout it is 0 by 0.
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
            AppStyle.DrawFavouriteLocation(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor, _innerFillColor);
        }
        
		void Init(IAttributeSet attrs, int defStyle)
        {
            // With null attrs from the code-only constructor, the resource defaults normally
            // remain.
            TypedArray typedArray = Context.ObtainStyledAttributes(attrs, Resource.Styleable.FavouriteView, defStyle, 0);
            _fillColor = typedArray.GetColor(Resource.Styleable.FavouriteView_fillColor, _fillColor);
            _innerFillColor = typedArray.GetColor(Resource.Styleable.FavouriteView_innerFillColor, _innerFillColor);
            // Recycling must follow both reads; the array cannot be used afterwards.
            typedArray.Recycle();
        }
    }
}
