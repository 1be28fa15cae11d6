/*
 * Shows a non-cancelable bottom sheet offering to select a destination: that button runs the
 * supplied callback and then dismisses, while cancel only dismisses without calling it.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Google.Android.Material.BottomSheet;

namespace NordeRo.GlobalBooker.Fragments.BottomSheetDialogFragments
{
    public class EstimateBottomSheetDialogFragment : BottomSheetDialogFragment
    {
        #region Private Readonly Fields
        private readonly Action _callbackAction;
        #endregion

        #region Constructors
        public EstimateBottomSheetDialogFragment(Action callbackAction)
        {
            _callbackAction = callbackAction;
        }
        #endregion

        #region Overrides
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.EstimateBottomSheetFragmentLayout, container, false);

            var btnSelectDestination = view.FindViewById<TextView>(Resource.Id.btnSelectDestination);
            btnSelectDestination.Click += (sender, args) =>
            {
                // The callback runs before Dismiss, so it executes while the sheet is still shown.
                _callbackAction.Invoke();
                Dismiss();
            };

            var btnCancel = view.FindViewById<TextView>(Resource.Id.btnCancel);
            btnCancel.Click += (sender, args) =>
            {
                Dismiss();
            };

            return view;
        }
        /// <summary>
        /// Cancelable and the dialog flags are all set false, so back presses and outside taps
        /// cannot close the sheet and one of the two buttons must be used.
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
