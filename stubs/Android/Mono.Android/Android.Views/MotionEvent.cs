// Stand-in for Android.Views.MotionEvent (Mono.Android): a touch with its action and position,
// made by the host (the Device or a test) with Obtain.
namespace Android.Views
{
    public sealed partial class MotionEvent : InputEvent
    {
        MotionEvent(MotionEventActions action, float x, float y)
        {
            Action = action;
            RawX = X = x;
            RawY = Y = y;
        }

        /// <summary>
        /// downTime, eventTime and metaState are ignored here, where Android keeps them on the
        /// event.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, MetaKeyStates metaState)
            => new MotionEvent(action, x, y);

        public MotionEventActions Action { get; private set; }
        public MotionEventActions ActionMasked => Action;
        public float X { get; private set; }
        public float Y { get; private set; }
        public float RawX { get; private set; }
        public float RawY { get; private set; }
        public int PointerCount => 1;

        public float GetX() => X;
        public float GetY() => Y;

        /// <summary>
        /// Does nothing, where Android returns the event to its pool.
        /// </summary>
        public void Recycle()
        {
        }
    }

    public abstract partial class InputEvent : Java.Lang.Object
    {
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        Outside = 4
    }

    [System.Flags]
    public enum MetaKeyStates
    {
        None = 0
    }
}
