/*
 * Builds a non-cancelable menu dialog with rows for split fare, tracking, tip update and cancel.
 * The constructor stores three optional callbacks plus the currency symbol and tip used for the
 * tip row's label. OnCreateView inflates the layout, hides each row whose callback is null, labels
 * the tip row, then wires every row so a tap runs its callback, if any, and dismisses.
 * OnCreateDialog turns off back-key and outside-touch cancellation, so the rows are the way for
 * the user to close it.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Fragments.DialogFragments
{
    /// <summary>
    /// Menu of booking actions; passing null for an action hides its row and separator.
    /// </summary>
    public class BookingOptionsDialogFragment : AndroidX.Fragment.App.DialogFragment
    {
        /// <summary>
        /// Each action is invoked before Dismiss is called, so the callback runs while this menu is
        /// still showing.
        /// </summary>
        private readonly Action _splitFareAction;
        private readonly Action _trackLorlaZaAction;
        private readonly Action _updateTipAction;
        /// <summary>
        /// Prefixed only to fixed-amount tips; percentage tips get a trailing % instead of a
        /// symbol.
        /// </summary>
        private readonly string _currencySymbol;
        /// <summary>
        /// May be null; it is read only when the tip row is shown, and a null tip or an Amount of
        /// zero or less gives the add-tip label.
        /// </summary>
        private readonly TipInfo _tipInfo;

        public BookingOptionsDialogFragment(Action splitFareAction, Action trackLorlaZaAction, Action updateTipAction, string currencySymbol, TipInfo tipInfo)
        {
            _splitFareAction = splitFareAction;
            _trackLorlaZaAction = trackLorlaZaAction;
            _updateTipAction = updateTipAction;
            _currencySymbol = currencySymbol;
            _tipInfo = tipInfo;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Empty title so no title text is shown above the menu.
            Dialog.SetTitle("");
            // Inflated without attaching to container; the returned view becomes the dialog's
            // content.
            var view = inflater.Inflate(Resource.Layout.BookingOptionsDialogFragment, container, false);
            var btnSplitFare = view.FindViewById<TextView>(Resource.Id.btnSplitFare);
            var splitFareSeparator = view.FindViewById<View>(Resource.Id.splitFareSeparator);

            // Row and separator are hidden together so no stray divider remains between the
            // visible rows.
            if (_splitFareAction == null)
            {
                btnSplitFare.Visibility = ViewStates.Gone;
                splitFareSeparator.Visibility = ViewStates.Gone;
            }

            var btnTrackLorlaZa = view.FindViewById<TextView>(Resource.Id.btnTrackLorlaZa);
            var trackLorlaZaSeparator = view.FindViewById<View>(Resource.Id.trackLorlaZaSeparator);

            if (_trackLorlaZaAction == null)
            {
                btnTrackLorlaZa.Visibility = ViewStates.Gone;
                trackLorlaZaSeparator.Visibility = ViewStates.Gone;
            }

            var btnUpdateTip = view.FindViewById<TextView>(Resource.Id.btnUpdateTip);
            var updateTipSeparator = view.FindViewById<View>(Resource.Id.updateTipSeparator);

            if (_updateTipAction == null)
            {
                btnUpdateTip.Visibility = ViewStates.Gone;
                updateTipSeparator.Visibility = ViewStates.Gone;
            }
            else
            {
                // Shows the current tip, for example "10%" for a percentage or "$5" for a fixed
                // amount; with no tip or a zero amount, it shows the add-tip text.
                if (_tipInfo != null && _tipInfo.Amount > 0)
                    btnUpdateTip.Text = $"{Resources.GetString(Resource.String.update_tip_from)} {(_tipInfo.TipType == TipType.Percentage ? string.Empty : _currencySymbol)}{_tipInfo.Amount}{(_tipInfo.TipType == TipType.Percentage ? "%" : string.Empty)}";
                else
                    btnUpdateTip.Text = Resources.GetString(Resource.String.add_tip);
            }

            // Cancel has no action and is never hidden, so the menu can always be closed even when
            // all three actions are null.
            var btnCancel = view.FindViewById<TextView>(Resource.Id.btnCancel);

            // Handlers are attached to hidden rows too; the null-conditional invoke means a hidden
            // row's handler calls nothing.
            btnSplitFare.Click += (sender, args) =>
            {
                _splitFareAction?.Invoke();
                // Dismiss runs whether or not an action was set, so every row tap closes the menu.
                Dismiss();
            };

            btnTrackLorlaZa.Click += (sender, args) =>
            {
                _trackLorlaZaAction?.Invoke();
                Dismiss();
            };

            btnUpdateTip.Click += (sender, args) =>
            {
                _updateTipAction?.Invoke();
                Dismiss();
            };

            btnCancel.Click += (sender, args) =>
            {
                Dismiss();
            };

            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);
            // Both the fragment's Cancelable and the dialog's own flags are set false; together
            // with no outside-touch cancel, the back key and taps outside leave the menu open.
            Cancelable = false;
            dialog.SetCancelable(false);
            dialog.SetCanceledOnTouchOutside(false);
            return dialog;
        }
    }
}
