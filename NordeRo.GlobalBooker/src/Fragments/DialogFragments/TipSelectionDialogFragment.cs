/*
 * Shows a dialog that back press and outside taps cannot close, with two wheels: one for tip type
 * (fixed amount or percentage) and one for the tips of that type. Select hands the chosen TipInfo
 * to the callback. The constructor takes the tips from GlobalBookerModel's HomeServiceDetails. On
 * a live booking update it drops tips below the current one, and it may empty one per-type list,
 * which hides the type wheel. The wheel handlers keep _bookingTip on the tip the rider is looking
 * at, so Select returns it; Cancel returns nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using NordeRo.GlobalBooker.Activities;
using NordeRo.GlobalBooker.Fragments.BottomSheetDialogFragments;
using NordeRo.GlobalBooker.Models;
using Xamarin.Essentials;
using DialogFragment = AndroidX.Fragment.App.DialogFragment;
using Exception = System.Exception;

namespace NordeRo.GlobalBooker.Fragments.DialogFragments
{
    public class TipSelectionDialogFragment : DialogFragment
    {
        private TipInfo                     _bookingTip;
        private readonly Action<TipInfo>    _callbackAction;
        private NumberPicker                _tipTypePicker;
        private NumberPicker                _tipPicker;
        private Button                      _selectButton;
        private Button                      _cancelButton;
        private TipType                     _selectedTipType;

        /// <summary>
        /// Per-type lists indexed by the amount wheel's position; _allTips holds both types and
        /// supplies the wheel's labels, and _uniqueTips holds one tip per type to map type-wheel
        /// positions to types.
        /// </summary>
        private readonly List<TipInfo>      _fixedTips;
        private readonly List<TipInfo>      _percentageTips;
        private readonly List<TipInfo>      _allTips;
        private readonly List<TipInfo>      _uniqueTips;

        public TipSelectionDialogFragment(TipInfo bookingTip, bool isLiveBookingUpdate, Action<TipInfo> callbackAction)
        {
            _bookingTip             = bookingTip;
            _selectedTipType        = _bookingTip?.TipType ?? TipType.Amount;
            _callbackAction         = callbackAction;

            var v = GlobalBookerModel.Instance.HomeServiceDetails;
            var minimumTip = 0;
            // On a live update the current tip is a floor for both types: e.g. a current amount of
            // 5 keeps only tips whose Amount is 5 or more, as the filter ignores TipType.
            if (isLiveBookingUpdate && _bookingTip != null)
                minimumTip = _bookingTip.Amount;

            _allTips            = v?.Tips?.Where(t => t.Amount >= minimumTip)?.ToList();
            _fixedTips          = v?.Tips?.Where(t => t.TipType == TipType.Amount && t.Amount >= minimumTip)?.ToList();
            // An empty fixed list gets one placeholder tip of amount 0 that is not in _allTips; a
            // null Tips collection leaves the lists null instead.
            if (_fixedTips?.Count == 0)
            {
                _fixedTips = new List<TipInfo>
                {
                    new TipInfo
                    {
                        Amount = 0
                    }
                };
            }

            // && binds tighter than ||, so the test is either a lone fixed tip whose Identifier
            // converts below zero, or a live update of a percentage tip. In both cases the fixed
            // tips are dropped and the type becomes Percentage, but only the first fixed tip is
            // removed from _allTips.
            if (_fixedTips?.Count == 1 && Convert.ToInt32(_fixedTips[0].Identifier) < 0 ||
                isLiveBookingUpdate && _bookingTip != null && _bookingTip.TipType == TipType.Percentage)
            {
                _allTips?.Remove(_fixedTips[0]);
                _fixedTips.Clear();
                _selectedTipType = TipType.Percentage;
            }

            _percentageTips     = v?.Tips?.Where(t => t.TipType == TipType.Percentage && t.Amount >= minimumTip)?.ToList();
            if (_percentageTips?.Count == 0)
            {
                _percentageTips = new List<TipInfo>
                {
                    new TipInfo
                    {
                        Amount = 0
                    }
                };
            }

            // Same rule on the percentage side; if both checks fire, this later one leaves
            // _selectedTipType at Amount.
            if (_percentageTips?.Count == 1 && Convert.ToInt32(_percentageTips[0].Identifier) < 0 ||
                isLiveBookingUpdate && _bookingTip != null && _bookingTip.TipType == TipType.Amount)
            {
                _allTips?.Remove(_percentageTips[0]);
                _percentageTips.Clear();
                _selectedTipType = TipType.Amount;
            }

            // GroupBy keeps first-appearance order, so type-wheel positions follow the order in
            // which the types first occur in the service's tip list.
            _uniqueTips         = _allTips?.GroupBy(t => t.TipType).Select(t => t.First()).ToList();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.TipPicker, container, false);

            var lblTitle        = view.FindViewById<TextView>(Resource.Id.lblTitle);
            lblTitle.Text       = Application.Context.Resources.GetString(Resource.String.select_tip);

            _tipTypePicker                      = view.FindViewById<NumberPicker>(Resource.Id.tipTypePicker);
            _tipTypePicker.DescendantFocusability = DescendantFocusability.BlockDescendants;
            _tipTypePicker.ValueChanged         += OnTipTypeValueChanged;
            // The placeholder tips count here, so an empty service list for one type still shows
            // the type wheel unless that list was cleared above.
            _tipTypePicker.Visibility           =
                _fixedTips?.Count > 0 && _percentageTips?.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
            
            _tipPicker      = view.FindViewById<NumberPicker>(Resource.Id.tipPicker);
            _tipPicker.ValueChanged += OnTipAmountValueChanged;
            _tipPicker.DescendantFocusability = DescendantFocusability.BlockDescendants;
            _selectButton = view.FindViewById<Button>(Resource.Id.btnSelect);
            // If the rider moves neither wheel, the tip passed in is returned unchanged.
            _selectButton.Click += (sender, args) =>
            {
                _callbackAction.Invoke(_bookingTip);
                Dismiss();
            };
            
            _cancelButton   = view.FindViewById<Button>(Resource.Id.btnCancel);
            _cancelButton.Click += (sender, args) =>
            {
                Dismiss();
            };

            BindTipTypesAndAmount();

            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var d = base.OnCreateDialog(savedInstanceState);

            Cancelable = false;
            d.SetCancelable(false);
            d.SetCanceledOnTouchOutside(false);
            
            return d;
        }
        
        private void BindTipTypesAndAmount()
        {

            if (_uniqueTips?.Count > 1)
                BindNumberPicker(_tipTypePicker, _uniqueTips.Select(t => t.TipType.ToString()).ToArray());

            if (_bookingTip != null && _uniqueTips?.Count > 0)
            {
                // The type is read back from the wheel's value rather than from the tip, so the
                // amount wheel is bound for whatever type the wheel shows.
                _tipTypePicker.Value    = _uniqueTips.FindIndex(i => i.TipType == _bookingTip.TipType);
                _selectedTipType        = _uniqueTips[_tipTypePicker.Value].TipType;
            }

            BindTipAmount(_allTips?.FindAll(i => i.TipType == _selectedTipType)?.ToList(), true);
        }

        private void BindTipAmount(List<TipInfo> amounts, bool isInitialLoad = false)
        {
            BindNumberPicker(_tipPicker, amounts.Select(a => a.Name).ToArray());

            if (isInitialLoad && _bookingTip != null && _bookingTip.Amount >= 0)
            {
                // When two tips share the current amount, the first match is preselected.
                _tipPicker.Value = amounts.FindIndex(a => a.Amount == _bookingTip.Amount);
            }
        }

        private void BindNumberPicker(NumberPicker np, string[] items)
        {
            if (!items.Any()) return;

            // The order of the two steps depends on whether the list grows. For 5 labels on a
            // wheel whose max was 2, the labels are set before the max rises to 4; for 3 labels on
            // a max of 4, the max drops to 2 first. Either way the range never exceeds the label
            // array, and Value is reset to 0 first so it stays inside the new range.
            int oldMax              = np.MaxValue;
            np.MinValue             = 0;
            np.Value                = 0;
            if (items.Length - 1 > oldMax)
            {
                np.SetDisplayedValues(items);
                np.MaxValue = items.Length - 1;
            }
            else
            {
                np.MaxValue = items.Length  - 1;
                np.SetDisplayedValues(items);
            }
        }

        private void OnTipTypeValueChanged(object sender, NumberPicker.ValueChangeEventArgs args)
        {
            var    position             = args.NewVal; 
            _selectedTipType = _uniqueTips[position].TipType;
            _tipPicker.Value = 0;
            var amounts = _allTips.FindAll(i => i.TipType == _selectedTipType).ToList();
            BindTipAmount(amounts);
            // Setting the amount wheel in code raises no ValueChanged, so the first tip of the new
            // type, the one the wheel shows, is taken here.
            _bookingTip = amounts.FirstOrDefault() ?? _bookingTip;
        }

        private void OnTipAmountValueChanged(object sender, NumberPicker.ValueChangeEventArgs args)
        {
            var position = args.NewVal;
            // The position indexes the per-type list, which holds the service tips in the same
            // order as the labels drawn from _allTips, since both keep the source order under the
            // same minimum.
            _bookingTip = _selectedTipType == TipType.Amount ? _fixedTips[position] : _percentageTips[position];
        }
    }
}
