/*
 * Offers set-as-default, delete and cancel choices for a card in a non-cancelable dialog. A null
 * default-card action hides that button. Each action button invokes its callback and then
 * dismisses; Cancel only dismisses.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace NordeRo.GlobalBooker.Fragments.DialogFragments
{
    public class CardOptionsDialogFragment : DialogFragment
    {
        private readonly Action _defaultCardCallbackAction;
        private readonly Action _deleteCardCallbackAction;

        public CardOptionsDialogFragment(Action defaultCardCallbackAction, Action deleteCardCallbackAction)
        {
            _defaultCardCallbackAction = defaultCardCallbackAction;
            _deleteCardCallbackAction = deleteCardCallbackAction;
        }

        #region Overrides

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Dialog.SetTitle("");
            var view = inflater.Inflate(Resource.Layout.CardOptionsDialogFragment, container, false);
            var setAsDefaultButton = view.FindViewById<Button>(Resource.Id.btnSetAsDefault);

            // The Click handler is still attached below, but a button that is gone can't be
            // tapped.
            if (_defaultCardCallbackAction == null)
                setAsDefaultButton.Visibility = ViewStates.Gone;

            var deleteButton = view.FindViewById<Button>(Resource.Id.btnDeleteCard);
            var cancelButton = view.FindViewById<Button>(Resource.Id.btnCancel);

            setAsDefaultButton.Click += (sender, args) =>
            {
                _defaultCardCallbackAction?.Invoke();
                Dismiss();
            };

            deleteButton.Click += (sender, args) =>
            {
                // If the delete action is null, this button only closes the dialog.
                _deleteCardCallbackAction?.Invoke();
                Dismiss();
            };

            cancelButton.Click += BtnCancel_Click;

            return view;
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            Dismiss();
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);
            // Setting both flags keeps the back key and outside taps from closing the dialog, so
            // the user has to pick one of the three buttons.
            Cancelable = false;
            dialog.SetCancelable(false);
            dialog.SetCanceledOnTouchOutside(false);

            return dialog;
        }

        #endregion
    }
}
