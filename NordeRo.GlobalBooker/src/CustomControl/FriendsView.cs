/*
 * Draws a friends graphic in a single fill color, scaled to the view's bounds. The color defaults
 * to a resource value, and Init replaces it if the fillColor attribute is set. OnSizeChanged
 * stores the size that OnDraw turns into the rectangle for AppStyle.DrawFriends.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using AndroidX.Core.Content;

namespace NordeRo.GlobalBooker.CustomControl
{

    public class FriendsView : View
    {
        private int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.shareAppImageFillColor);

        int _width = 0;
        int _height = 0;

        public FriendsView(Context context) : base(context) { Init(null, 0); }
        public FriendsView(Context context, IAttributeSet attrs) : base(context, attrs) { Init(attrs, 0); }
        public FriendsView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(attrs, defStyleAttr); }

        protected override void OnSizeChanged(int width, int height, int oldWidth, int oldHeight)
        {
            _width = width;
            _height = height;
            base.OnSizeChanged(width, height, oldWidth, oldHeight);
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            // Padding is ignored: the rectangle spans the whole view from its top-left corner.
            AppStyle.DrawFriends(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor);
        }

        private void Init(IAttributeSet attrs, int defStyle)
        {
            var a = Context.ObtainStyledAttributes(attrs, Resource.Styleable.FriendsView, defStyle, 0);
            _fillColor = a.GetColor(Resource.Styleable.FriendsView_fillColor, _fillColor);
            // Recycle releases the TypedArray once the single color has been read.
            a.Recycle();
        }
    }
}
