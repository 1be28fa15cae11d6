/*
 * Shows a message with one button created at runtime for each dictionary entry, each labelled with
 * its key. A blank title or message collapses the matching rows. Clicking a button runs the action
 * mapped to its label, if there is one, and then dismisses the dialog.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace NordeRo.GlobalBooker.Fragments.DialogFragments
{
    public class LORRIRIAAlertDialogWithMultipleButtons : DialogFragment
    {
        private readonly string _title, _message;
        /// <summary>
        /// Keys are button labels and values are their actions, which may be null. The dictionary
        /// must not be null, because OnCreateView enumerates it.
        /// </summary>
        private readonly Dictionary<string, Action> _callbackActions;

        public LORRIRIAAlertDialogWithMultipleButtons(string title, string message,
            Dictionary<string, Action> callbackActions)
        {
            _title = title;
            _message = message;
            _callbackActions = callbackActions;
        }

        #region Overrides

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Dialog.SetTitle("");
            var view = inflater.Inflate(Resource.Layout.MultiButtonDialog, container, false);
            var llMultiButton = view.FindViewById<LinearLayout>(Resource.Id.llMultiButton);
            var lblDescription = view.FindViewById<TextView>(Resource.Id.lblDescription);
            var lblTitle = view.FindViewById<TextView>(Resource.Id.lblTitle);
            var llTitle = view.FindViewById<LinearLayout>(Resource.Id.llTitle);
            if (string.IsNullOrWhiteSpace(_title))
                llTitle.Visibility = ViewStates.Gone;

            var llDescription = view.FindViewById<LinearLayout>(Resource.Id.llDescription);
            var separatorView = view.FindViewById<View>(Resource.Id.Separator);
            if (string.IsNullOrWhiteSpace(_message))
            {
                llDescription.Visibility = ViewStates.Gone;
                separatorView.Visibility = ViewStates.Gone;
            }

            foreach (var callbackAction in _callbackActions)
            {
                // Buttons are added in the dictionary's enumeration order with default Button
                // styling; dictionary keys are unique, so no two buttons share a label.
                var option = new Button(Context) {Text = callbackAction.Key};

                // A null action gets a click handler that only closes the dialog.
                if (_callbackActions[option.Text] != null)
                {
                    option.Click += (sender, args) =>
                    {
                        // The action is looked up again by the button's label at click time rather
                        // than taken from the loop variable, so it uses whatever value the entry
                        // holds then.
                        _callbackActions[option.Text]?.Invoke();
                        Dismiss();
                    };
                }
                else
                {
                    option.Click += (sender, args) => Dismiss();
                }

                // Example: entries "Yes" and "No" add two buttons to the container.
                llMultiButton.AddView(option);
            }

            lblTitle.Text = _title;
            lblDescription.Text = _message;

            return view;
        }

        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);
            // Not cancelable, so with an empty dictionary nothing can close the dialog.
            Cancelable = false;
            dialog.SetCancelable(false);
            dialog.SetCanceledOnTouchOutside(false);

            return dialog;
        }

        #endregion
    }
}
