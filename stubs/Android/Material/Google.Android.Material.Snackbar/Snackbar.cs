// Stand-in for Google.Android.Material.Snackbar (Material): a message bar at the bottom of the
// screen. Show makes it Snackbar.Current (dismissing the one before) and Snackbar.Last; one with a
// duration in milliseconds is dismissed by the main looper after it. The host presses its action with
// PerformAction.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.Snackbar
{
    public abstract partial class BaseTransientBottomBar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2;

        public abstract partial class BaseCallback : Java.Lang.Object
        {
            public const int DismissEventAction = 1;
            public const int DismissEventTimeout = 2;
            public const int DismissEventConsecutive = 4;
        }
    }

    public sealed partial class Snackbar : BaseTransientBottomBar
    {
        readonly List<BaseCallback> _callbacks = new List<BaseCallback>();
        readonly View _parent;
        Action<View> _action;
        Button _actionView;

        Snackbar(View parent, string text, int duration)
        {
            _parent = parent;
            Text = text;
            Duration = duration;
        }

        /// <summary>The snackbar on screen now, or null.</summary>
        public static Snackbar Current { get; private set; }

        /// <summary>The last snackbar shown (host, tests).</summary>
        public static Snackbar Last { get; private set; }

        public string Text { get; }

        public string ActionText { get; private set; }

        public int Duration { get; }

        public bool IsShown { get; private set; }

        public static Snackbar Make(View view, int resId, int duration) => new Snackbar(view, view.Resources.GetString(resId), duration);

        public Snackbar SetAction(int resId, Action<View> clickHandler)
        {
            string text = _parent.Resources.GetString(resId);
            ActionText = text;
            _action = clickHandler;
            _actionView = new Button(_parent.Context) { Text = text };
            return this;
        }

        public Snackbar AddCallback(BaseCallback callback)
        {
            if (callback != null) _callbacks.Add(callback);
            return this;
        }

        public void Show()
        {
            var previous = Current;
            if (previous != null && previous != this) previous.DismissWith(BaseCallback.DismissEventConsecutive);
            Current = Last = this;
            IsShown = true;
            // Callbacks run at once here, while Material calls OnShown only after the show
            // animation ends.
            foreach (var callback in _callbacks.OfType<Callback>().ToList()) callback.OnShown(this);
            // Only a positive duration times out here; Material also times out its short (-1) and
            // long (0) lengths, which this stub leaves shown.
            if (Duration > 0) Looper.MainLooper.Post(() => DismissWith(BaseCallback.DismissEventTimeout), Duration);
        }

        /// <summary>Presses the action button (host): runs the action, then dismisses.</summary>
        public bool PerformAction()
        {
            if (!IsShown || _action == null) return false;
            _action(_actionView);
            DismissWith(BaseCallback.DismissEventAction);
            return true;
        }

        void DismissWith(int dismissEvent)
        {
            if (!IsShown) return;
            IsShown = false;
            if (Current == this) Current = null;
            foreach (var callback in _callbacks.OfType<Callback>().ToList()) callback.OnDismissed(this, dismissEvent);
        }

        public partial class Callback : BaseCallback
        {
            public virtual void OnShown(Snackbar sb)
            {
            }

            public virtual void OnDismissed(Snackbar transientBottomBar, int @event)
            {
            }
        }
    }
}
