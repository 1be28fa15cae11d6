/*
 * Shows a message with an optional title and a single OK button from a custom layout, in a dialog
 * that only that button can close. A blank title or message collapses the matching rows. The
 * optional action runs when OK is pressed, just before the dialog dismisses.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace NordeRo.GlobalBooker.Fragments.DialogFragments
{
    public class LORRIRIAAlertDialogFragment : DialogFragment
    {
        private readonly string _title, _message;
        /// <summary>
        /// Null by default, in which case OK only dismisses.
        /// </summary>
        private readonly Action _okAction;

        public LORRIRIAAlertDialogFragment(string title, string message, Action okAction = null)
        {
            _title = title;
            _message = message;
            _okAction = okAction;
        }

        #region Overrides

        /// <summary>
        /// We created the default dialog with no title and one button
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Dialog.SetTitle("");
            var view = inflater.Inflate(Resource.Layout.SingleButtonDialog, container, false);
            var okButton = view.FindViewById<Button>(Resource.Id.btnAction);
            var lblDescription = view.FindViewById<TextView>(Resource.Id.lblDescription);
            var lblTitle = view.FindViewById<TextView>(Resource.Id.lblTitle);
            var llTitle = view.FindViewById<LinearLayout>(Resource.Id.llTitle);
            if (string.IsNullOrWhiteSpace(_title))
                llTitle.Visibility = ViewStates.Gone;

            var llDescription = view.FindViewById<LinearLayout>(Resource.Id.llDescription);
            var separatorView = view.FindViewById<View>(Resource.Id.Separator);
            // The separator is hidden together with the description row, so an alert with only a
            // title shows neither.
            if (string.IsNullOrWhiteSpace(_message))
            {
                llDescription.Visibility = ViewStates.Gone;
                separatorView.Visibility = ViewStates.Gone;
            }

            okButton.Click += (sender, args) =>
            {
                _okAction?.Invoke();
                Dismiss();
            };

            // The label comes from the app's own ok string resource, not from the platform one
            // used by the standard alerts.
            okButton.Text = Resources.GetString(Resource.String.ok);
            lblTitle.Text = _title;
            lblDescription.Text = _message;

            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);
            // Back and outside taps are both disabled, so OK is the only way out.
            Cancelable = false;
            dialog.SetCancelable(false);
            dialog.SetCanceledOnTouchOutside(false);

            return dialog;
        }

        #endregion
    }
}
