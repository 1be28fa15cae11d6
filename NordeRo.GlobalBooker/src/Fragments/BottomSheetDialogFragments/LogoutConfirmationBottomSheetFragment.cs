/*
 * Asks the user to confirm logging out in a non-cancelable bottom sheet: the logout button runs
 * the supplied callback and dismisses, and the no button just dismisses.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Google.Android.Material.BottomSheet;

namespace NordeRo.GlobalBooker.Fragments.BottomSheetDialogFragments
{
    public class LogoutConfirmationBottomSheetFragment : BottomSheetDialogFragment
    {
        #region Private Readonly Fields
        private readonly Action _callbackAction;
        #endregion

        #region Constructors
        public LogoutConfirmationBottomSheetFragment(Action callbackAction)
        {
            _callbackAction = callbackAction;
        }
        #endregion

        #region Overrides
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.LogoutConfirmationBottomSheetFragment, container, false);

            var btnLogout = view.FindViewById<TextView>(Resource.Id.btnLogout);
            btnLogout.Click += (sender, args) =>
            {
                // The callback is invoked before the sheet is dismissed, and only from this
                // button.
                _callbackAction.Invoke();
                Dismiss();
            };

            var btnNo = view.FindViewById<TextView>(Resource.Id.btnNo);
            btnNo.Click += (sender, args) =>
            {
                Dismiss();
            };

            return view;
        }
        /// <summary>
        /// Disables the other ways of closing the sheet, so the user has to choose logout or no.
        /// </summary>
        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);
            Cancelable = false;
            dialog.SetCancelable(false);
            dialog.SetCanceledOnTouchOutside(false);
            return dialog;
        }
        #endregion
    }
}
