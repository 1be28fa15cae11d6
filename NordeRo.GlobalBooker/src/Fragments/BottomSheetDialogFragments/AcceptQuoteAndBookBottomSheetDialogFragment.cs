/*
 * Shows a bottom sheet that back press and outside taps cannot close, offering to accept a quote
 * and book, to do so with a tip, or to cancel. The choice goes back through the bool callback:
 * false for a plain booking, true for one with the tip, while cancelling dismisses without calling
 * it. The constructor also posts a call, run 100 ms later, that asks FragmentsManager to
 * force-close any AddressSelectionFragment on the given activity. It also dismisses the sheet
 * whenever FragmentsManager raises OnAddressActivityFragment.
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
    public class AcceptQuoteAndBookBottomSheetDialogFragment : BottomSheetDialogFragment
    {
        private string _title;
        private readonly Action<bool> _callbackAction;
        /// <summary>
        /// Built with no looper argument, so the delayed check runs on the looper of the thread
        /// that constructs the fragment.
        /// </summary>
        private Handler _addressSelectionCheckHandler;
        private Java.Lang.IRunnable _addressSelectionCheckRunnable;
        private readonly AppCompatActivity _activity;
        private readonly string _tipString;

        public AcceptQuoteAndBookBottomSheetDialogFragment(string title, Action<bool> callbackAction, AppCompatActivity activity, string tipString)
        {
            _title = title;
            _callbackAction = callbackAction;
            _activity = activity;
            _addressSelectionCheckHandler = new Handler();
            _addressSelectionCheckRunnable =
                new Java.Lang.Runnable(CheckActiveFragment);

            // The handler dismisses this sheet every time the manager raises the event, whether or
            // not the rider has chosen anything.
            FragmentsManager.Instance.OnAddressActivityFragment += (sender, args) =>
            {
                Dismiss();
            };

            _addressSelectionCheckHandler.PostDelayed(_addressSelectionCheckRunnable, 100);

            _tipString = tipString;
        }

        private void CheckActiveFragment()
        {
            FragmentsManager.Instance.ForceCloseFragment(_activity, typeof(AddressSelectionFragment));
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.AcceptQuoteAndBookBottomSheetFragmentLayout, container, false);

            var lblTitle = view.FindViewById<TextView>(Resource.Id.lblTitle);
            lblTitle.Text = _title;

            var btnAcceptAndBook = view.FindViewById<TextView>(Resource.Id.btnAcceptAndBook);
            var btnAcceptAndBookWithTip = view.FindViewById<TextView>(Resource.Id.btnAcceptAndBookWithTip);
            btnAcceptAndBook.Click += (sender, args) =>
            {
                _callbackAction.Invoke(false);
                Dismiss();
            };

            // The tip button is shown and wired only for a non-blank tip; otherwise it keeps its
            // layout visibility and has no click handler, so it can never report true.
            if (!string.IsNullOrWhiteSpace(_tipString))
            {
                btnAcceptAndBookWithTip.Visibility = ViewStates.Visible;
                btnAcceptAndBookWithTip.Text = string.Format(Resources.GetString(Resource.String.accept_and_book_with_tip), _tipString);
                btnAcceptAndBookWithTip.Click += (sender, args) =>
                {
                    _callbackAction.Invoke(true);
                    Dismiss();
                };
            }

            var btnCancel = view.FindViewById<TextView>(Resource.Id.btnCancel);
            btnCancel.Click += (sender, args) =>
            {
                Dismiss();
            };

            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);

            // Both the fragment's Cancelable flag and the dialog's own settings are turned off, so
            // only the buttons and the manager event close the sheet.
            Cancelable = false;
            dialog.SetCancelable(false);
            dialog.SetCanceledOnTouchOutside(false);
            return dialog;
        }
    }
}
