/*
 * Custom view that passes its size, AspectFill and two colors to
 * AppStyle.DrawNotificationsSettingsIcon. The colors come from the shared icon fill resources
 * unless the view's fillColor and innerFillColor XML attributes replace them during construction.
 */
using AndroidX.Core.Content;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace NordeRo.GlobalBooker.CustomControl
{
    public class NotificationSettingsView : View
    {
        /// <summary>
        /// These resource colors exist before Init runs and act as its fallbacks.
        /// </summary>
        int _fillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconFillColor);
        int _innerFillColor = ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.iconInnerFillColor);
        /// <summary>
        /// Both stay 0 until OnSizeChanged, so an early draw uses an empty rectangle.
        /// </summary>
        int _width = 0;
        int _height = 0;

        public NotificationSettingsView(Context context) : base(context)
        {
            Init(null, 0);
        }
        public NotificationSettingsView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(attrs, 0);
        }
        public NotificationSettingsView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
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
            AppStyle.DrawNotificationsSettingsIcon(canvas, new RectF(0, 0, _width, _height), AppStyle.ResizingBehavior.AspectFill, _fillColor, _innerFillColor);
        }
        void Init(IAttributeSet attrs, int defStyle)
        {
            // A null attrs from the code-only constructor leaves the defaults unchanged.
            TypedArray typedArray = Context.ObtainStyledAttributes(attrs, Resource.Styleable.NotificationSettingsView, defStyle, 0);
            _fillColor = typedArray.GetColor(Resource.Styleable.NotificationSettingsView_fillColor, _fillColor);
            _innerFillColor = typedArray.GetColor(Resource.Styleable.NotificationSettingsView_innerFillColor, _innerFillColor);
            // Returns the TypedArray to the system; reading it after this is not allowed.
            typedArray.Recycle();
        }
    }
}
