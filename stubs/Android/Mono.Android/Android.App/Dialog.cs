// Stand-in for Android.App.Dialog (Mono.Android): a window shown on top of its activity. Show and
// Dismiss add it to and remove it from the activity's ShownDialogs, which the host lists.
using System;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public partial class Dialog : Java.Lang.Object
    {
        bool _created;
        internal bool Cancelable = true;
        internal Activity OwnerActivity;

        public Dialog(Context context)
        {
            Context = context;
            OwnerActivity = context as Activity;
            Window = new Window(context);
        }

        public Context Context { get; }

        public Window Window { get; }

        public bool IsShowing { get; private set; }

        /// <summary>The title given with SetTitle (host view).</summary>
        public string Title { get; private set; }

        // DialogFragment listens here.
        internal Action<Dialog> Dismissed;

        public void SetCancelable(bool flag) => Cancelable = flag;

        // There are no touches outside a dialog here; allowing them makes it cancelable, as on Android.
        public void SetCanceledOnTouchOutside(bool cancel)
        {
            if (cancel) Cancelable = true;
        }

        public virtual void SetTitle(string title) => Title = title;

        public virtual void SetContentView(View view)
        {
            (view?.Parent as ViewGroup)?.RemoveView(view);
            Window.SetContentView(view);
        }

        public T FindViewById<T>(int id) where T : View => Window.FindViewById(id) as T;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        internal void EnsureCreated()
        {
            if (_created) return;
            _created = true;
            OnCreate(null);
        }

        public virtual void Show()
        {
            if (IsShowing) return;
            EnsureCreated();
            IsShowing = true;
            var owner = OwnerActivity ?? ActivityStack.Foreground;
            OwnerActivity = owner;
            if (owner != null && !owner.ShowingDialogs.Contains(this)) owner.ShowingDialogs.Add(this);
        }

        /// <summary>Hides the dialog without dismissing it (a DialogFragment while stopped).</summary>
        internal void Hide()
        {
            if (!IsShowing) return;
            IsShowing = false;
            OwnerActivity?.ShowingDialogs.Remove(this);
        }

        public virtual void Dismiss()
        {
            bool wasShown = IsShowing || (OwnerActivity?.ShowingDialogs.Contains(this) ?? false);
            IsShowing = false;
            OwnerActivity?.ShowingDialogs.Remove(this);
            if (!wasShown && !_created) return;
            Dismissed?.Invoke(this);
        }

        /// <summary>Back on a shown dialog cancels (dismisses) it when it is cancelable.</summary>
        public virtual void OnBackPressed()
        {
            if (Cancelable) Dismiss();
        }
    }
}
