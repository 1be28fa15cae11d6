/*
 * Passes its size, AspectFill and one color to AppStyle.DrawDismissIcon. The color starts from a
 * resource value, may be replaced by the fillColor attribute of the DismissView styleable, and can
 * be changed later with SetFillColor.
 */
using AndroidX.Core.Content;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace NordeRo.GlobalBooker.CustomControl
{
    public class DismissIconView : View
    {
        int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.homeScreenDismissIconColor);

        int _width = 0;
        int _height = 0;
        
		public DismissIconView(Context context) : base(context)
        {
            Init(null, 0);
        }
        
		public DismissIconView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(attrs, 0);
        }
        
		public DismissIconView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(attrs, defStyleAttr);
        }
        
		/// <summary>
		/// Stores the color only; it becomes visible at the next OnDraw because no redraw is
		/// requested here.
		/// </summary>
		public void SetFillColor(int color)
        {
            _fillColor = color;
        }
        
		/// <summary>
		/// The stored size stays 0 by 0 until the first layout pass calls this.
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
            AppStyle.DrawDismissIcon(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor);
        }
        
		void Init(IAttributeSet attrs, int defStyle)
        {
            // Reads the DismissView styleable, not one named after this class, so XML attributes
            // must be declared there.
            TypedArray typedArray = Context.ObtainStyledAttributes(attrs, Resource.Styleable.DismissView, defStyle, 0);
            _fillColor = typedArray.GetColor(Resource.Styleable.DismissView_fillColor, _fillColor);
            typedArray.Recycle();
        }
    }
}
