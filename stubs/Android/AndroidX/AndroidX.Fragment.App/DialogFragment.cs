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
        bool _shownByMe;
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
            _shownByMe = true;
            _showManager = manager;
            manager.BeginTransaction().Add(this, tag).Commit();
        }

        public virtual void Dismiss() => DismissInternal();

        void DismissInternal()
        {
            if (_dismissed) return;
            _dismissed = true;
            _shownByMe = false;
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
            Dialog.SetCancelable(_cancelable);
            Dialog.Cancelled = d => OnCancel(d);
            Dialog.Dismissed = d => OnDismiss(d);
            return inflater;
        }

        internal virtual void OnCancel(Dialog dialog)
        {
        }

        internal virtual void OnDismiss(Dialog dialog)
        {
            DismissInternal();
        }

        internal override void AfterActivityCreated()
        {
            if (Dialog == null) return;
            if (View != null) Dialog.SetContentView(View);
        }

        internal override void AfterStart()
        {
            if (Dialog != null)
            {
                Dialog.Dismissed = d => OnDismiss(d);
                Dialog.Show();
            }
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
            if (!_shownByMe) _dismissed = true;
        }
    }
}
