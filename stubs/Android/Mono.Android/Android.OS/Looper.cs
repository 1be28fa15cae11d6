// Stand-in for Android.OS.Looper (Mono.Android): the main looper, one queue of work run in time
// order on the thread that pumps it, with a SynchronizationContext that posts to the same queue.
//
// Pump API (the host and the tests; nothing runs unless someone pumps):
//   Looper.PrepareMainLooper()       makes the calling thread the main thread and installs the
//                                    looper's SynchronizationContext on it, so `await`
//                                    continuations come back to the queue.
//   Looper.MainLooper.RunPending()   runs every message due now, in order, including those they
//                                    post that are due; returns how many ran.
//   Looper.MainLooper.RunUntil(Func<bool> done, TimeSpan timeout)
//                                    pumps until done() is true, waiting between pumps for work
//                                    posted from other threads (HTTP completions...); returns
//                                    false when the timeout passes first.
//   Looper.MainLooper.AdvanceTime(TimeSpan by)
//                                    moves the looper clock on, so delayed messages fall due
//                                    without real waiting (run them with RunPending).
//   Looper.MainLooper.Post(Action, long delayMillis)
//                                    queues work; Handler, the SynchronizationContext and
//                                    RunOnUiThread use it. IsCurrentThread tells the main thread.
// The clock is real time since start plus what AdvanceTime added (UptimeMillis).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.OS
{
    public sealed partial class Looper : Java.Lang.Object
    {
        private sealed class Message
        {
            public long When;
            public Action Work;
            public object Token;
        }

        private sealed class LooperSynchronizationContext : SynchronizationContext
        {
            private readonly Looper _looper;

            public LooperSynchronizationContext(Looper looper)
            {
                _looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state) => _looper.Post(() => d(state), 0);

            public override void Send(SendOrPostCallback d, object state)
            {
                if (_looper.IsCurrentThread)
                {
                    d(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    _looper.Post(() => { try { d(state); } finally { done.Set(); } }, 0);
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }

        private readonly List<Message> _queue = new List<Message>();
        private readonly AutoResetEvent _posted = new AutoResetEvent(false);
        private readonly Stopwatch _clock = Stopwatch.StartNew();
        private long _advancedMillis;
        private Thread _thread;

        private Looper()
        {
            SynchronizationContext = new LooperSynchronizationContext(this);
        }

        public static Looper MainLooper { get; } = new Looper();

        public static Looper MyLooper() => MainLooper.IsCurrentThread ? MainLooper : null;

        public static void PrepareMainLooper()
        {
            MainLooper._thread = Thread.CurrentThread;
            System.Threading.SynchronizationContext.SetSynchronizationContext(MainLooper.SynchronizationContext);
        }

        public SynchronizationContext SynchronizationContext { get; }

        public bool IsCurrentThread => _thread == Thread.CurrentThread;

        public long UptimeMillis => _clock.ElapsedMilliseconds + Interlocked.Read(ref _advancedMillis);

        public void AdvanceTime(TimeSpan by) => Interlocked.Add(ref _advancedMillis, (long)by.TotalMilliseconds);

        public void Post(Action work, long delayMillis) => Enqueue(work, delayMillis, null);

        internal void Enqueue(Action work, long delayMillis, object token)
        {
            lock (_queue)
            {
                var message = new Message { When = UptimeMillis + Math.Max(0, delayMillis), Work = work, Token = token };
                int i = _queue.Count;
                while (i > 0 && _queue[i - 1].When > message.When) i--;
                _queue.Insert(i, message);
            }
            _posted.Set();
        }

        internal void Remove(object token)
        {
            lock (_queue) _queue.RemoveAll(m => m.Token != null && m.Token.Equals(token));
        }

        public int RunPending()
        {
            int count = 0;
            while (true)
            {
                Message next;
                lock (_queue)
                {
                    if (_queue.Count == 0 || _queue[0].When > UptimeMillis) return count;
                    next = _queue[0];
                    _queue.RemoveAt(0);
                }
                Run(next.Work);
                count++;
            }
        }

        public bool RunUntil(Func<bool> done, TimeSpan timeout)
        {
            var watch = Stopwatch.StartNew();
            while (true)
            {
                RunPending();
                if (done()) return true;
                var left = timeout - watch.Elapsed;
                if (left <= TimeSpan.Zero) return false;
                long wait = Math.Min((long)left.TotalMilliseconds + 1, 50);
                lock (_queue)
                {
                    if (_queue.Count > 0) wait = Math.Max(0, Math.Min(wait, _queue[0].When - UptimeMillis));
                }
                _posted.WaitOne(TimeSpan.FromMilliseconds(wait));
            }
        }

        // The thread that pumps is the main thread; each message runs with this looper's context.
        private void Run(Action work)
        {
            _thread = Thread.CurrentThread;
            var previousContext = System.Threading.SynchronizationContext.Current;
            System.Threading.SynchronizationContext.SetSynchronizationContext(SynchronizationContext);
            try
            {
                work();
            }
            finally
            {
                System.Threading.SynchronizationContext.SetSynchronizationContext(previousContext);
            }
        }
    }
}
