/*
 * Offers two choices after registration in a non-cancelable bottom sheet: resend the code or
 * cancel the registration. Each button runs its own callback and then dismisses.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Google.Android.Material.BottomSheet;

namespace NordeRo.GlobalBooker.Fragments.BottomSheetDialogFragments
{
    public class RegistrationVerificationBottomSheetDialogFragment : BottomSheetDialogFragment
    {
        #region Private Readonly Fields
        private readonly Action _resendAction;
        private readonly Action _cancelRegistrationAction;
       #endregion

        #region Constructors
        public RegistrationVerificationBottomSheetDialogFragment(Action resendAction, Action cancelRegistrationAction)
        {
            _resendAction = resendAction;
            _cancelRegistrationAction = cancelRegistrationAction;
        }
        #endregion

        #region Overrides
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.RegistrationVerificationBottomSheetDialogFragmentLayout, container, false);

            var btnResendCode = view.FindViewById<TextView>(Resource.Id.btnResendCode);
            btnResendCode.Click += (sender, args) =>
            {
                _resendAction.Invoke();
                Dismiss();
            };

            var btnCanceRegistration = view.FindViewById<TextView>(Resource.Id.btnCancelRegistration);
            btnCanceRegistration.Click += (sender, args) =>
            {
                _cancelRegistrationAction.Invoke();
                Dismiss();
            };

            return view;
        }
        /// <summary>
        /// With cancel on back press and on outside touch turned off, the two buttons are the only
        /// way to close the sheet from the UI, and each of them runs its callback first.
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
