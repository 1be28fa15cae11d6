// Stand-in for Android.OS.Handler (Mono.Android): posts work to the main looper's queue.
using System;
using Java.Lang;

namespace Android.OS
{
    public partial class Handler : Java.Lang.Object
    {
        public Handler() : this(Looper.MainLooper)
        {
        }

        public Handler(Looper looper)
        {
            Looper = looper;
        }

        public Looper Looper { get; }

        public bool Post(IRunnable r) => PostDelayed(r, 0);

        public bool Post(Action action) => PostDelayed(action, 0);

        public bool PostDelayed(IRunnable r, long delayMillis)
        {
            Looper.Enqueue(r.Run, delayMillis, new Callback(this, r));
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Looper.Enqueue(action, delayMillis, new Callback(this, action));
            return true;
        }

        public void RemoveCallbacks(IRunnable r) => Looper.Remove(new Callback(this, r));

        // Marks a queued message with the handler and the runnable that posted it.
        private readonly record struct Callback(Handler Handler, object Work);
    }
}
