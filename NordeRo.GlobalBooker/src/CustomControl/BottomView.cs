/*
 * Fills the whole view with one color, except for a downward V notch cut into the middle of its
 * top edge. The color comes from a resource default or the fillColor XML attribute. The outline is
 * rebuilt on every draw from the size stored in OnSizeChanged.
 */
using System;
using AndroidX.Core.Content;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace NordeRo.GlobalBooker.CustomControl
{
    public class BottomView : View
    {
        int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.bottomBackgroundColor);
        int _width = 0;
        int _height = 0;
        
		public BottomView(Context context) : base(context)
        {
            Init(null, 0);
        }
        
		public BottomView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(attrs, 0);
        }
        
		public BottomView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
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
            // Clears any background so the cut-out above the notch shows whatever lies behind the
            // view.
            SetBackgroundColor(Color.Transparent);

            Paint paint = new Paint();

            // The path runs clockwise from the top-left corner along the top edge, dips into the
            // notch, then closes around the bottom corners.
            Path path = new Path();
            path.Reset();
            path.MoveTo(0, 0);
            // The notch is 80 units wide and 45 deep in raw canvas pixels. Example: a width of 400
            // gives the top points 160,0, then 200,45, then 240,0.
            path.LineTo(_width / 2f - 40, 0);
            path.LineTo(_width / 2f, 45);
            path.LineTo(_width / 2f + 40, 0);
            path.LineTo(_width, 0);
            path.LineTo(_width, _height);
            path.LineTo(0, _height);
            path.Close();

            paint.Reset();
            // Anti-aliasing smooths the slanted notch edges.
            paint.Flags = global::Android.Graphics.PaintFlags.AntiAlias;
            paint.SetStyle(Paint.Style.Fill);
            // The int passes through ColorWrapper's implicit conversions to reach the Color
            // property.
            paint.Color = (ColorWrapper)_fillColor;
            canvas.DrawPath(path, paint);
        }
        
		void Init(IAttributeSet attrs, int defStyle)
        {
            TypedArray typedArray = Context.ObtainStyledAttributes(attrs, Resource.Styleable.BottomView, defStyle, 0);
            // With no fillColor attribute, the resource default set on the field is kept.
            _fillColor = typedArray.GetColor(Resource.Styleable.BottomView_fillColor, _fillColor);
            typedArray.Recycle();
        }
    }
}
