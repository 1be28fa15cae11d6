/*
 * Shows a non-cancelable menu with three rows: add from contacts, add manually and cancel. The
 * constructor stores two optional callbacks; OnCreateView wires each row to run its callback and
 * then dismiss, and OnCreateDialog turns off back-key and outside-touch cancellation.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace NordeRo.GlobalBooker.Fragments.DialogFragments
{
    /// <summary>
    /// Two-choice menu for adding a split-fare person from contacts or by hand.
    /// </summary>
    public class SplitPaymentAddDialogFragment : AndroidX.Fragment.App.DialogFragment
    {
        private readonly Action _addFromContactsAction;
        private readonly Action _addManuallyAction;

        /// <summary>
        /// Either action may be null; its row still appears and a tap on it only closes the dialog.
        /// </summary>
        public SplitPaymentAddDialogFragment(Action addFromContactsAction, Action addManuallyAction)
        {
            _addFromContactsAction = addFromContactsAction;
            _addManuallyAction = addManuallyAction;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Empty title so no title text is shown above the options.
            Dialog.SetTitle("");
            var view = inflater.Inflate(Resource.Layout.SplitPaymentAddDialogFragment, container, false);
            var btnAddFromContacts = view.FindViewById<TextView>(Resource.Id.btnAddFromContacts);
            var btnAddManually = view.FindViewById<TextView>(Resource.Id.btnAddManually);
            var btnCancel = view.FindViewById<TextView>(Resource.Id.btnCancel);

            // Each choice calls its action, which may be null, then closes the dialog.
            btnAddFromContacts.Click += (sender, args) =>
            {
                _addFromContactsAction?.Invoke();
                Dismiss();
            };

            btnAddManually.Click += (sender, args) =>
            {
                _addManuallyAction?.Invoke();
                Dismiss();
            };

            // Cancel only dismisses; neither action is called.
            btnCancel.Click += (sender, args) =>
            {
                Dismiss();
            };

            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);
            // With back key and outside taps disabled, one of the three rows must be tapped unless
            // the owner dismisses the dialog itself.
            Cancelable = false;
            dialog.SetCancelable(false);
            dialog.SetCanceledOnTouchOutside(false);
            return dialog;
        }
    }
}
