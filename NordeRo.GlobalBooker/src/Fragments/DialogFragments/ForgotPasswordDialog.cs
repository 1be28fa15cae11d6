/*
 * Asks the user to confirm a forgotten-password action in a non-cancelable dialog that shows a
 * description supplied by the caller. Confirm runs the action and then dismisses; the No button
 * only dismisses.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace NordeRo.GlobalBooker.Fragments.DialogFragments
{
    public class ForgotPasswordDialog : DialogFragment
    {
        private readonly Action _confirmAction;
        private readonly string _description;

        public ForgotPasswordDialog(Action confirmAction, string email, string description)
        {
            _confirmAction = confirmAction;
            _description = description;
        }

        #region Overrides

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The fixed title goes to the dialog window, while the description goes into the
            // layout's label.
            Dialog.SetTitle("Forgotten Password");
            var view = inflater.Inflate(Resource.Layout.ForgotPasswordDialog, container, false);
            var confirmButton = view.FindViewById<TextView>(Resource.Id.btnConfirm);
            var cancelButton = view.FindViewById<TextView>(Resource.Id.btnNo);
            var lblDescription = view.FindViewById<TextView>(Resource.Id.lblDescription);

            confirmButton.Click += (sender, args) =>
            {
                // The action runs before Dismiss, so it is called while the fragment is still
                // attached.
                _confirmAction?.Invoke();
                Dismiss();
            };

            cancelButton.Click += (sender, args) => { Dismiss(); };

            lblDescription.Text = _description;

            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);
            // Both flags are cleared, so the back key and outside taps are ignored.
            Cancelable = false;
            dialog.SetCancelable(false);
            dialog.SetCanceledOnTouchOutside(false);

            return dialog;
        }

        #endregion
    }
}
