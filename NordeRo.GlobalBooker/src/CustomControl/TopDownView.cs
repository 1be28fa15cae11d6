/*
 * Draws a filled, downward-pointing triangle centred at the top of the view, in a color that can
 * come from resources, XML attributes or UpdateFillColor. Only the width is tracked, because the
 * triangle's height is a fixed 45 pixels and its top edge a fixed 80 pixels.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;

namespace NordeRo.GlobalBooker.CustomControl
{

    public class TopDownView : View
    {
        private int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.topViewColor);

        /// <summary>
        /// Invalidate schedules a redraw, so the new color shows without waiting for a layout
        /// change.
        /// </summary>
        public void UpdateFillColor(int fillColor)
        {
            _fillColor = fillColor;
            Invalidate();
        }
        int _width = 0;

        public TopDownView(Context context) : base(context) { Init(null, 0); }
        public TopDownView(Context context, IAttributeSet attrs) : base(context, attrs) { Init(attrs, 0); }
        public TopDownView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(attrs, defStyleAttr); }

        protected override void OnSizeChanged(int width, int height, int oldWidth, int oldHeight)
        {
            _width = width;
            base.OnSizeChanged(width, height, oldWidth, oldHeight);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            var paint = new Paint();
            var topDownPath = new Path();
            topDownPath.Reset();
            // For a width of 200 the corners are (60, 0), (140, 0) and (100, 45); these sizes are
            // raw pixels, not scaled by screen density.
            topDownPath.MoveTo(_width / 2f - 40, 0);
            topDownPath.LineTo(_width / 2f + 40, 0);
            topDownPath.LineTo(_width / 2f, 45);

            topDownPath.Close();

            paint.Reset();
            paint.Flags = PaintFlags.AntiAlias;
            paint.SetStyle(Paint.Style.Fill);
            paint.Color = new Color(_fillColor);
            canvas.DrawPath(topDownPath, paint);
        }

        private void Init(IAttributeSet attrs, int defStyle)
        {
            var a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.TopView, defStyle, 0);
            _fillColor = a.GetColor(Resource.Styleable.TopView_fillColor, _fillColor);
            a.Recycle();
        }
    }
}
