// Stand-in for Android.App.Activity (Mono.Android): one screen. The host's ActivityStack creates it
// and runs its lifecycle; SetContentView inflates the layout; permissions are always granted.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public partial class Activity : ContextThemeWrapper
    {
        internal enum LifecycleState { Initialized, Created, Started, Resumed, Paused, Stopped, Destroyed }

        internal LifecycleState State = LifecycleState.Initialized;
        internal readonly List<Dialog> ShowingDialogs = new List<Dialog>();
        internal Result ResultCode = Result.Canceled;
        // Who asked for a result from this activity: the activity (or its fragment) and the code.
        internal Activity ResultTo;
        internal object ResultWho;
        internal int RequestCode = -1;

        static Activity()
        {
            ActivityStack.EnsureStarter();
        }

        public Activity()
        {
        }

        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>The intent that started this activity.</summary>
        public Intent Intent { get; set; }

        public bool IsFinishing { get; private set; }

        public bool IsDestroyed => State == LifecycleState.Destroyed;

        /// <summary>The dialogs (and bottom sheets) shown on top of this activity, oldest first.</summary>
        public IReadOnlyList<Dialog> ShownDialogs => ShowingDialogs.ToArray();

        // ---- content -----------------------------------------------------------------------

        Window _window;
        public Window Window => _window ?? (_window = new Window(this));

        public virtual LayoutInflater LayoutInflater => LayoutInflater.From(this);

        public virtual void SetContentView(int layoutResID)
        {
            // The layout is inflated straight into the decor view after every child is removed,
            // unlike Android, which inflates into the content frame (android:id/content) and keeps
            // the decor's own views.
            var decor = (ViewGroup)Window.DecorView;
            decor.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, decor);
        }

        public View FindViewById(int id) => Window.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => Window.FindViewById<T>(id);

        public View CurrentFocus
        {
            get
            {
                foreach (var view in Window.DecorView.Descendants())
                    if (view.IsFocused) return view;
                return null;
            }
        }

        // ---- lifecycle (run by ActivityStack in Android's order) -----------------------------

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPostResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        /// <summary>Back with nothing else to do closes the activity.</summary>
        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void InvalidateOptionsMenu()
        {
        }

        internal void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
            State = LifecycleState.Created;
        }

        internal void PerformStart()
        {
            OnStart();
            State = LifecycleState.Started;
        }

        internal void PerformRestart()
        {
            OnRestart();
            PerformStart();
        }

        internal void PerformResume()
        {
            OnResume();
            State = LifecycleState.Resumed;
            OnPostResume();
        }

        internal void PerformPause()
        {
            OnPause();
            State = LifecycleState.Paused;
        }

        internal void PerformStop()
        {
            // The bundle is built and then thrown away, and ActivityStack.Launch always passes
            // null to PerformCreate, so saved state is never handed back, unlike Android, which
            // restores it in OnCreate after a recreation; Android also calls OnSaveInstanceState
            // after OnStop for apps targeting API 28 and up, not before.
            if (!IsFinishing) OnSaveInstanceState(new Bundle());
            OnStop();
            State = LifecycleState.Stopped;
        }

        internal void PerformDestroy()
        {
            foreach (var dialog in ShownDialogs) dialog.Dismiss();
            OnDestroy();
            State = LifecycleState.Destroyed;
        }

        internal virtual void DispatchActivityResult(object who, int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }

        internal virtual void DispatchRequestPermissionsResult(object who, int requestCode, string[] permissions, Permission[] grantResults)
        {
            OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        // ---- starting, finishing, results --------------------------------------------------

        public override void StartActivity(Intent intent) => StartActivityFromChild(this, intent, -1);

        public void SetResult([GeneratedEnum] Result resultCode) => ResultCode = resultCode;

        // A fragment's StartActivityForResult: its result goes back to that fragment.
        internal void StartActivityFromChild(object who, Intent intent, int requestCode)
        {
            ActivityStack.Post(() => ActivityStack.Launch(intent, this, who, requestCode));
        }

        /// <summary>Marks the activity finishing now; the host runs the rest of its lifecycle next.</summary>
        public virtual void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            ActivityStack.Post(() => ActivityStack.Finish(this));
        }

        public void RunOnUiThread(Action action)
        {
            if (Looper.MainLooper.IsCurrentThread) action();
            else Looper.MainLooper.Post(action, 0);
        }

        // ---- permissions: this device grants everything ------------------------------------

        public bool ShouldShowRequestPermissionRationale(string permission) => false;

        public void RequestPermissions(string[] permissions, int requestCode) => RequestPermissionsFor(this, permissions, requestCode);

        internal void RequestPermissionsFor(object who, string[] permissions, int requestCode)
        {
            // Every permission comes back Granted with no system prompt, unlike Android, which
            // asks the user and may report Denied.
            var granted = new Permission[permissions?.Length ?? 0];
            for (int i = 0; i < granted.Length; i++) granted[i] = Permission.Granted;
            ActivityStack.Post(() =>
            {
                if (!IsDestroyed) DispatchRequestPermissionsResult(who, requestCode, permissions, granted);
            });
        }
    }
}
