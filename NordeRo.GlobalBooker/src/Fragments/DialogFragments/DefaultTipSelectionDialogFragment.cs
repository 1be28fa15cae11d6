/*
 * Shows a dialog where the user picks a tip, first by type and then by amount, from the tips held
 * in GlobalBookerModel.Instance.HomeServiceDetails. The constructor sorts those tips into per-type
 * lists and settles the starting type. OnCreateView then wires two NumberPicker wheels and fills
 * them. Moving the type wheel refills the amount wheel. Select passes the tip shown on the amount
 * wheel to the callback, and Cancel passes null; both then close the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using NordeRo.GlobalBooker.Models;
using View = Android.Views.View;

namespace NordeRo.GlobalBooker.Fragments.DialogFragments
{
    public class DefaultTipSelectionDialogFragment : DialogFragment
    {
        #region Variables

        private readonly Action<TipInfo> _callbackAction;

        private readonly List<TipInfo> _fixedTips;
        private readonly List<TipInfo> _percentageTips;
        private readonly List<TipInfo> _allTips;
        /// <summary>
        /// Holds the first tip of each type, in the order the types first appear, and supplies the
        /// type wheel's entries and indexes.
        /// </summary>
        private readonly List<TipInfo> _uniqueTips;

        private TipInfo _bookingTip;

        private NumberPicker _tipTypePicker;
        private NumberPicker _tipPicker;

        private Button _selectButton;
        private Button _cancelButton;

        private TipType _selectedTipType;

        #endregion

        #region Constructor

        public DefaultTipSelectionDialogFragment(Action<TipInfo> callbackAction)
        {
            // _bookingTip is not assigned before this line runs, so the type starts as Unknown
            // until one tip list is dropped below or the first listed type is taken.
            _selectedTipType = _bookingTip?.TipType ?? TipType.Unknown;
            _callbackAction = callbackAction;

            var serviceTypeDetails = GlobalBookerModel.Instance.HomeServiceDetails;

            _allTips = serviceTypeDetails?.Tips?.ToList();
            _fixedTips = serviceTypeDetails?.Tips?.Where(t => t.TipType == TipType.Amount)?.ToList();
            // With no fixed tips, a single placeholder of amount 0 is used; it is not added to
            // _allTips.
            if (_fixedTips?.Count == 0)
            {
                _fixedTips = new List<TipInfo>{new TipInfo{Amount = 0}};
            }
            // A lone fixed tip whose identifier converts to a negative number is dropped from both
            // lists, and the dialog starts on percentage tips.
            if (_fixedTips?.Count == 1 && Convert.ToInt32(_fixedTips[0].Identifier) < 0)
            {
                _allTips?.Remove(_fixedTips[0]);
                _fixedTips.Clear();
                _selectedTipType = TipType.Percentage;
            }

            _percentageTips = serviceTypeDetails?.Tips?.Where(t => t.TipType == TipType.Percentage)?.ToList();
            // The same rule applies to percentage tips, leaving the dialog on fixed amounts.
            if (_percentageTips?.Count == 1 && Convert.ToInt32(_percentageTips[0].Identifier) < 0)
            {
                _allTips?.Remove(_percentageTips[0]);
                _percentageTips.Clear();
                _selectedTipType = TipType.Amount;
            }

            _uniqueTips = _allTips?.GroupBy(t => t.TipType)?.Select(t => t.First())?.ToList();
            // The type wheel starts on the first type, so the amounts of that type are shown.
            if (_selectedTipType == TipType.Unknown && _uniqueTips?.Count > 0)
                _selectedTipType = _uniqueTips[0].TipType;
        }

        #endregion

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.DefaultTipPicker, container, false);

            _tipTypePicker = view.FindViewById<NumberPicker>(Resource.Id.tipTypePicker);
            // BlockDescendants stops the wheel's inner text field from taking focus, so it can
            // only be scrolled, not typed into.
            _tipTypePicker.DescendantFocusability = DescendantFocusability.BlockDescendants;
            _tipTypePicker.ValueChanged += OnTipTypeSelect;
            // The type wheel is shown only when both fixed and percentage tips remain.
            _tipTypePicker.Visibility = _fixedTips?.Count > 0 && _percentageTips?.Count > 0 ? ViewStates.Visible : ViewStates.Gone;

            _tipPicker = view.FindViewById<NumberPicker>(Resource.Id.tipPicker);
            _tipPicker.ValueChanged += OnTipSelected;
            _tipPicker.DescendantFocusability = DescendantFocusability.BlockDescendants;

            _selectButton = view.FindViewById<Button>(Resource.Id.btnSelect);
            _selectButton.Click += OnSelectClicked;

            _cancelButton = view.FindViewById<Button>(Resource.Id.btnCancel);
            _cancelButton.Click += OnCancelClicked;

            BindTipTypesAndAmount();

            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);
            // Neither the back button nor a touch outside closes the dialog, so it is closed only
            // through Select or Cancel, and the callback always runs.
            Cancelable = false;
            dialog.SetCancelable(false);
            dialog.SetCanceledOnTouchOutside(false);
            return dialog;
        }

        #region Private Methods

        private void BindTipTypesAndAmount()
        {
            // With a single tip type, the type wheel keeps no entries of its own.
            if (_uniqueTips?.Count > 1)
                BindNumberPicker(_tipTypePicker, _uniqueTips.Select(t => t.TipType.ToString()).ToArray());

            if (_bookingTip != null && _uniqueTips?.Count > 0)
            {
                _tipTypePicker.Value = _uniqueTips.FindIndex(i => i.TipType == _bookingTip.TipType);
                _selectedTipType = _uniqueTips[_tipTypePicker.Value].TipType;
            }

            // The amount wheel lists the selected type's tips in _allTips order, which is the
            // order that OnSelectClicked indexes into.
            BindTipAmount(_allTips.FindAll(i => i.TipType == _selectedTipType).ToList(), true);
        }

        private void BindTipAmount(List<TipInfo> amounts, bool isInitialLoad = false)
        {
            BindNumberPicker(_tipPicker, amounts.Select(a => a.Name).ToArray());

            // Only the first fill moves the wheel to a tip whose amount matches the booking tip.
            if (isInitialLoad && _bookingTip != null && _bookingTip.Amount >= 0)
            {
                var defaultIndex = amounts.FindIndex(a => a.Amount == _bookingTip.Amount);
                _tipPicker.Value = defaultIndex;
            }
        }

        private void BindNumberPicker(NumberPicker np, string[] items)
        {
            // An empty list leaves the wheel unchanged.
            if (!items.Any()) return;

            var currentMax = np.MaxValue;

            np.MinValue = 0;
            np.Value = 0;

            // NumberPicker needs at least MaxValue - MinValue + 1 displayed values. When the list
            // grows, the values are set before the range is raised. For example, going from 3
            // entries to 5, the 5 values are set first and then MaxValue becomes 4. When the list
            // shrinks from 5 entries to 2, MaxValue drops to 1 before the 2 values are set.
            if (items.Length - 1 > currentMax)
            {
                np.SetDisplayedValues(items);
                np.MaxValue = items.Length - 1;
            }
            else
            {
                np.MaxValue = items.Length - 1;
                np.SetDisplayedValues(items);
            }
        }

        /// <summary>
        /// On tip type selected from Picker
        /// </summary>
        private void OnTipTypeSelect(object sender, NumberPicker.ValueChangeEventArgs args)
        {
            var selected = args.NewVal;

            // NewVal is an index into _uniqueTips, because the type wheel was filled from that
            // list.
            _selectedTipType = _uniqueTips[selected].TipType;
            _tipPicker.Value = 0; //Reset
            BindTipAmount(_allTips.FindAll(i => i.TipType == _selectedTipType).ToList());
        }

        /// <summary>
        /// On tip selected from tip Picker
        /// </summary>
        private void OnTipSelected(object sender, NumberPicker.ValueChangeEventArgs args)
        {
            var index = args.NewVal;

            // Any type other than Amount reads from the percentage list.
            _bookingTip = _selectedTipType == TipType.Amount ? _fixedTips[index] : _percentageTips[index];
        }

        /// <summary>
        /// On select clicked
        /// </summary>
        private void OnSelectClicked(object sender, EventArgs args)
        {
            // The tip shown on the amount wheel is the one chosen, whether or not the wheel moved.
            _bookingTip = _allTips?.Where(i => i.TipType == _selectedTipType).ElementAtOrDefault(_tipPicker.Value) ?? _bookingTip;
            // If the wheel position matches no tip, the earlier _bookingTip is kept.
            _callbackAction.Invoke(_bookingTip);
            Dismiss();
        }

        /// <summary>
        /// On cancel selected
        /// </summary>
        private void OnCancelClicked(object sender, EventArgs args)
        {
            // Null tells the caller that no tip was chosen.
            _callbackAction.Invoke(null);
            Dismiss();
        }

        #endregion
    }
}
