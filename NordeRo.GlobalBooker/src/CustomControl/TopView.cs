/*
 * Paints a solid banner whose lower edge carries a centred downward point. The colour defaults to
 * the topViewColor resource and may come from the TopView fillColor attribute in Init.
 * UpdateFillColor can change it later and triggers a redraw. OnSizeChanged keeps the size, and
 * OnDraw rebuilds the outline from it on every draw.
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
    public class TopView : View
    {
        /// <summary>
        /// Invalidate schedules OnDraw, so the new colour shows on the next frame.
        /// </summary>
        public void UpdateFillColor(int fillColor)
        {
            _fillColor = fillColor;
            Invalidate();
        }

        private int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.topViewColor);

        private int _width = 0;
        private int _height = 0;

        #region Constructors

        public TopView(Context context) : base(context)
        {
            Init(null, 0);
        }

        public TopView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(attrs, 0);
        }

        public TopView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(attrs, defStyleAttr);
        }

        #endregion

        #region Drawings

        protected override void OnSizeChanged(int width, int height, int oldWidth, int oldHeight)
        {
            _width = width;
            _height = height;
            base.OnSizeChanged(width, height, oldWidth, oldHeight);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            // Draw topView
            float topViewHeight = _height - 45;
            var topViewPaint = new Paint();
            // The banner body stops 45 pixels above the bottom, and the point fills those 45
            // pixels with an 80-pixel base. For a 400 by 200 view the body ends at y 155, and the
            // point runs from x 160 to 240 at y 155 down to (200, 200).
            Path topViewPaintPath = new Path();
            topViewPaintPath.Reset();
            topViewPaintPath.MoveTo(0, 0); // Top
            topViewPaintPath.LineTo(_width, 0); // Top right
            topViewPaintPath.LineTo(_width, topViewHeight); // Right
            topViewPaintPath.LineTo(_width / 2f + 40, topViewHeight); // lower Right
            topViewPaintPath.LineTo(_width / 2f, _height); // Bottom
            topViewPaintPath.LineTo(_width / 2f - 40, topViewHeight); // lower Left
            topViewPaintPath.LineTo(0, topViewHeight); // Left
            topViewPaintPath.Close();
            topViewPaint.Reset();
            topViewPaint.Flags = PaintFlags.AntiAlias;
            topViewPaint.SetStyle(Paint.Style.Fill);
            // The stored int is read as an ARGB colour.
            topViewPaint.Color = new Android.Graphics.Color(_fillColor);
            canvas.DrawPath(topViewPaintPath, topViewPaint);
        }

        #endregion

        private void Init(IAttributeSet attrs, int defStyle)
        {
            TypedArray a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.TopView, defStyle, 0);

            _fillColor = a.GetColor(Resource.Styleable.TopView_fillColor, _fillColor);
            a.Recycle();
        }
    }
}
