/*
 * Passes only its size and AspectFill to AppStyle.DrawMapAccessory, and reads no attributes or
 * colors.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace NordeRo.GlobalBooker.CustomControl
{
	public class MapAccessoryView : View
	{
		int _width = 0;
		int _height = 0;

		public MapAccessoryView(Context context) : base(context)
		{
		}
		public MapAccessoryView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}
		public MapAccessoryView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
		}

		/// <summary>
		/// Stores the size used by OnDraw; both values stay 0 until layout.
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

			// No colors are passed, unlike the other icon views.
			AppStyle.DrawMapAccessory(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill);
		}

		
	}
}
