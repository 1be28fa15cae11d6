// Stand-in for AndroidX.Fragment.App.DialogFragment (AndroidX): Show adds it to a FragmentManager
// with no container; its Dialog comes from OnCreateDialog before OnCreateView, holds the view from
// OnCreateView, shows while the fragment is started, and Dismiss (or cancelling it) removes it.
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public partial class DialogFragment : Fragment
    {
        bool _cancelable = true;
        bool _dismissed = true;
        FragmentManager _showManager;

        public DialogFragment()
        {
        }

        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public Dialog Dialog { get; private set; }

        public bool Cancelable
        {
            get => _cancelable;
            set
            {
                _cancelable = value;
                Dialog?.SetCancelable(value);
            }
        }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(RequireActivity());

        public virtual void Show(FragmentManager manager, string tag)
        {
            _dismissed = false;
            _showManager = manager;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public virtual void Dismiss() => DismissInternal();

        void DismissInternal()
        {
            if (_dismissed) return;
            _dismissed = true;
            if (Dialog != null)
            {
                Dialog.Dismissed = null;
                Dialog.Dismiss();
            }
            (ParentFragmentManager ?? _showManager)?.BeginTransaction().Remove(this).CommitAllowingStateLoss();
        }

        public override LayoutInflater OnGetLayoutInflater(Bundle savedInstanceState)
        {
            var inflater = base.OnGetLayoutInflater(savedInstanceState);
            if (Dialog != null) return inflater;
            Dialog = OnCreateDialog(savedInstanceState);
            if (Dialog == null) return inflater;
            Dialog.OwnerActivity = Activity;
            // As in AndroidX, the fragment's Cancelable replaces what OnCreateDialog set.
            Dialog.SetCancelable(_cancelable);
            // A dialog closed by itself (Back, a button) dismisses its fragment too.
            Dialog.Dismissed = d => DismissInternal();
            return inflater;
        }

        internal override void AfterActivityCreated()
        {
            if (Dialog == null) return;
            if (View != null) Dialog.SetContentView(View);
        }

        internal override void AfterStart()
        {
            Dialog?.Show();
        }

        internal override void BeforeStop()
        {
            Dialog?.Hide();
        }

        internal override void AfterDestroyView()
        {
            if (Dialog == null) return;
            Dialog.Dismissed = null;
            Dialog.Dismiss();
            Dialog = null;
        }

        internal override void AfterDetach()
        {
            _dismissed = true;
        }
    }
}
