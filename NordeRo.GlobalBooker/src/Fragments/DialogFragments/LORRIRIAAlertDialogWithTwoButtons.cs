/*
 * Shows a message with two buttons labelled by the caller, from a custom layout; each button runs
 * its own action and then dismisses. The second action defaults to null, so a caller can pass only
 * the first action and the second button will simply close the dialog. A blank title or message
 * collapses the matching rows, and neither the back key nor an outside tap closes the dialog.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace NordeRo.GlobalBooker.Fragments.DialogFragments
{
    public class LORRIRIAAlertDialogWithTwoButtons : DialogFragment
    {
        private readonly string _title, _message, _firstButtonTitle, _secondButtonTitle;
        private readonly Action _firstCallbackAction, _secondCallbackAction;

        public LORRIRIAAlertDialogWithTwoButtons(string title, string message, string firstButtonTitle,
            string secondButtonTitle, Action firstCallbackAction, Action secondCallbackAction = null)
        {
            _title = title;
            _message = message;
            _firstButtonTitle = firstButtonTitle;
            _secondButtonTitle = secondButtonTitle;
            _firstCallbackAction = firstCallbackAction;
            _secondCallbackAction = secondCallbackAction;
        }

        #region Overrides

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Dialog.SetTitle("");
            var view = inflater.Inflate(Resource.Layout.TwoButtonsDialog, container, false);
            var btnOne = view.FindViewById<Button>(Resource.Id.btnOne);
            var btnTwo = view.FindViewById<Button>(Resource.Id.btnTwo);
            var lblDescription = view.FindViewById<TextView>(Resource.Id.lblDescription);
            var lblTitle = view.FindViewById<TextView>(Resource.Id.lblTitle);
            var llTitle = view.FindViewById<LinearLayout>(Resource.Id.llTitle);
            if (string.IsNullOrWhiteSpace(_title))
                llTitle.Visibility = ViewStates.Gone;

            var llDescription = view.FindViewById<LinearLayout>(Resource.Id.llDescription);
            var separatorView = view.FindViewById<View>(Resource.Id.Separator);
            // A blank message hides the separator as well as the description row.
            if (string.IsNullOrWhiteSpace(_message))
            {
                llDescription.Visibility = ViewStates.Gone;
                separatorView.Visibility = ViewStates.Gone;
            }

            btnOne.Click += (sender, args) =>
            {
                // Each action runs before Dismiss, while the fragment is still attached.
                _firstCallbackAction?.Invoke();
                Dismiss();
            };

            btnTwo.Click += (sender, args) =>
            {
                _secondCallbackAction?.Invoke();
                Dismiss();
            };

            btnOne.Text = _firstButtonTitle;
            btnTwo.Text = _secondButtonTitle;
            lblTitle.Text = _title;
            lblDescription.Text = _message;

            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);
            // Both the fragment and the dialog are made non-cancelable, so only the two buttons
            // close it.
            Cancelable = false;
            dialog.SetCancelable(false);
            dialog.SetCanceledOnTouchOutside(false);

            return dialog;
        }

        #endregion
    }
}
