// Stand-in for the part of Android's activity manager that the app sees: one task, a stack of
// activities run through their lifecycle in Android's order. The host (stubs/Device, tests) reads it.
//
// Host API:
//   ActivityStack.Start(intent)          starts an activity now (the launcher activity, a deep link)
//   ActivityStack.Foreground             the top activity (resumed once the looper is pumped)
//   ActivityStack.Activities             every live activity, bottom first
//   ActivityStack.PressBack()            Back: cancels the top dialog if cancelable, else OnBackPressed
//   ActivityStack.ExternalIntents        intents for other apps (dial, browser…), recorded only
//   activity.ShownDialogs                dialogs and bottom sheets shown on top of an activity
//   activity.SupportFragmentManager.Fragments  its fragments (see AndroidX.Fragment.App)
// StartActivity and Finish post their work to the main looper, as on Android.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public static partial class ActivityStack
    {
        static readonly List<Activity> _activities = new List<Activity>();
        static readonly List<Intent> _externalIntents = new List<Intent>();

        // Context.StartActivity from a context that is not an activity (the application) comes here.
        static ActivityStack()
        {
            Context.ActivityStarter = (context, intent) => Post(() => Launch(intent, context as Activity, null, -1));
        }

        internal static void EnsureStarter()
        {
        }

        public static IReadOnlyList<Activity> Activities
        {
            get { lock (_activities) return _activities.ToArray(); }
        }

        public static Activity Foreground
        {
            get { lock (_activities) return _activities.Count == 0 ? null : _activities[_activities.Count - 1]; }
        }

        public static IReadOnlyList<Intent> ExternalIntents
        {
            get { lock (_externalIntents) return _externalIntents.ToArray(); }
        }

        public static Activity Start(Intent intent) => Launch(intent, null, null, -1);

        /// <summary>Presses Back on the foreground screen; false when no activity is left.</summary>
        public static bool PressBack()
        {
            var top = Foreground;
            if (top == null) return false;
            var dialog = top.ShowingDialogs.LastOrDefault();
            if (dialog != null) dialog.OnBackPressed();
            else top.OnBackPressed();
            return true;
        }

        /// <summary>Forgets every activity and recorded intent (for a fresh start in tests).</summary>
        public static void Clear()
        {
            lock (_activities) _activities.Clear();
            lock (_externalIntents) _externalIntents.Clear();
        }

        internal static void Post(Action work)
        {
            Looper.MainLooper.Post(work, 0);
        }

        internal static Activity Launch(Intent intent, Activity from, object who, int requestCode)
        {
            var type = intent?.ComponentType;
            if (type == null || !typeof(Activity).IsAssignableFrom(type))
            {
                lock (_externalIntents) _externalIntents.Add(intent);
                return null;
            }

            var previous = Foreground;
            if (previous != null && previous.State == Activity.LifecycleState.Resumed) previous.PerformPause();

            var activity = (Activity)Activator.CreateInstance(type, true);
            activity.Intent = intent;
            if (requestCode >= 0)
            {
                activity.ResultTo = from;
                activity.ResultWho = who;
                activity.RequestCode = requestCode;
            }
            lock (_activities) _activities.Add(activity);

            activity.PerformCreate(null);
            if (!activity.IsFinishing)
            {
                activity.PerformStart();
                if (!activity.IsFinishing) activity.PerformResume();
                if (previous != null && previous.State == Activity.LifecycleState.Paused) previous.PerformStop();
            }
            return activity;
        }

        internal static void Finish(Activity activity)
        {
            Activity below;
            lock (_activities)
            {
                int index = _activities.IndexOf(activity);
                if (index < 0 || activity.IsDestroyed) return;
                below = index == _activities.Count - 1 && index > 0 ? _activities[index - 1] : null;
            }

            if (activity.State == Activity.LifecycleState.Resumed) activity.PerformPause();

            if (activity.ResultTo != null && !activity.ResultTo.IsDestroyed)
                activity.ResultTo.DispatchActivityResult(activity.ResultWho, activity.RequestCode, activity.ResultCode, null);

            if (below != null && !below.IsFinishing)
            {
                if (below.State == Activity.LifecycleState.Stopped) below.PerformRestart();
                if (below.State == Activity.LifecycleState.Started || below.State == Activity.LifecycleState.Paused) below.PerformResume();
            }

            if (activity.State == Activity.LifecycleState.Started || activity.State == Activity.LifecycleState.Paused) activity.PerformStop();
            activity.PerformDestroy();
            lock (_activities) _activities.Remove(activity);
        }
    }
}
