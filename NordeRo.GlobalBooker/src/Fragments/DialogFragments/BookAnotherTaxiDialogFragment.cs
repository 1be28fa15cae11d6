/*
 * Shows a two-button prompt from a custom layout, with a title, message, button labels and actions
 * supplied by the caller. OnCreateView hides the title row when the title is blank, and hides the
 * description row and its separator when the message is blank. It then binds each button to its
 * action followed by Dismiss. Either action may be null, in which case its button only closes the
 * dialog.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace NordeRo.GlobalBooker.Fragments.DialogFragments
{
    public class BookAnotherTaxiDialogFragment : DialogFragment
    {
        private readonly string _title, _message, _firstButtonTitle, _secondButtonTitle;
        private readonly Action _firstCallbackAction, _secondCallbackAction;

        public BookAnotherTaxiDialogFragment(string title, string message, string firstButtonTitle, string secondButtonTitle, Action firstCallbackAction, Action secondCallbackAction)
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
            // Clears the window title, so the title text appears only in the layout's own label.
            Dialog.SetTitle("");
            var view = inflater.Inflate(Resource.Layout.BookAnotherTaxiDialogFragment, container, false);
            var btnOne = view.FindViewById<TextView>(Resource.Id.btnOne);
            var btnTwo = view.FindViewById<TextView>(Resource.Id.btnTwo);
            var lblDescription = view.FindViewById<TextView>(Resource.Id.lblDescription);
            var lblTitle = view.FindViewById<TextView>(Resource.Id.lblTitle);
            var llTitle = view.FindViewById<LinearLayout>(Resource.Id.llTitle);
            if (string.IsNullOrWhiteSpace(_title))
                llTitle.Visibility = ViewStates.Gone;

            var llDescription = view.FindViewById<LinearLayout>(Resource.Id.llDescription);
            var separatorView = view.FindViewById<View>(Resource.Id.Separator);
            // The separator is tied to the message, not the title: a blank message removes both.
            if (string.IsNullOrWhiteSpace(_message))
            {
                llDescription.Visibility = ViewStates.Gone;
                separatorView.Visibility = ViewStates.Gone;
            }

            btnOne.Click += (sender, args) =>
            {
                // The action runs before Dismiss, so it executes while the fragment is still
                // attached.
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
            // Cancel by back key and by outside touch is turned off on the dialog object; the
            // fragment's own Cancelable property is left at its default here.
            dialog.SetCancelable(false);
            dialog.SetCanceledOnTouchOutside(false);

            return dialog;
        }

        #endregion
    }
}
