/*
 * Builds a confirmation bottom sheet from the CancelBookingBottomSheetFragment layout. The
 * constructor stores the callback, OnCreateView wires it to the confirm button next to a plain No
 * button, and OnCreateDialog locks the dialog so those two buttons are the only way out.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using Google.Android.Material.BottomSheet;
using NordeRo.GlobalBooker.Activities;
using NordeRo.GlobalBooker.Managers;
using Xamarin.Essentials;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;

namespace NordeRo.GlobalBooker.Fragments.BottomSheetDialogFragments
{
    /// <summary>
    /// Confirms cancelling a booking; the callback runs only when the cancel-booking button is
    /// pressed, never on "No".
    /// </summary>
    public class CancelBookingBottomSheetDialogFragment : BottomSheetDialogFragment
    {
        private readonly Action _callbackAction;

        /// <summary>
        /// The callback is later invoked with no null check, so callers must pass a non-null
        /// action.
        /// </summary>
        public CancelBookingBottomSheetDialogFragment(Action callbackAction)
        {
            _callbackAction = callbackAction;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.CancelBookingBottomSheetFragment, container, false);

            var btnCancelBooking = view.FindViewById<TextView>(Resource.Id.btnCancelBooking);
            btnCancelBooking.Click += (sender, args) =>
            {
                // The callback runs before Dismiss, so its work starts while the sheet is still
                // showing; if it throws, Dismiss is never reached and the sheet stays open.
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

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);

            // Back press and outside taps are ignored, so a choice must be made with a button.
            Cancelable = false;
            dialog.SetCancelable(false);
            dialog.SetCanceledOnTouchOutside(false);
            return dialog;
        }
    }
}
