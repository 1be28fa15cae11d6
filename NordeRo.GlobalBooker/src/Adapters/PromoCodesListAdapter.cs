/*
 * Feeds a RecyclerView with a promo code list of fixed shape. Row 0 is a free-form code entry,
 * rows 1 and 2 are a credit status header and row, and row 3 is the current promotions header. The
 * current codes follow, then a header for the customer's own codes, then those codes. Because
 * GetItemViewType returns the position itself, OnCreateViewHolder and OnBindViewHolder decide each
 * row's role by comparing its position with the index fields, and OnClick and GetItem map
 * positions to list entries the same way. Clicks update SelectedPromocode, raise
 * CurrentPromoCodeChanged and rebind every row so the checkmarks follow the selection.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Adapters
{
    public class PromoCodesListAdapter : RecyclerView.Adapter, ITouchHelperAdapter
    {
        private List<CustomerPromocode> _customerPromoCodes;
        private List<CurrentPromoCode> _currentPromoCodes;
        private CustomerPromocode _freeformPromocode;
        private PromocodeViewHolder _freeFormPromocodeViewHolder;

        /// <summary>
        /// Holds a CurrentPromoCode, a CustomerPromocode or the free-form code object. The
        /// free-form case is matched by reference and the others by type and Identifier.
        /// </summary>
        public object SelectedPromocode = null;
        private readonly AppCompatActivity _activity;
        /// <summary>
        /// Always the current code count plus 4; e.g. with 2 current codes those codes sit at
        /// positions 4 and 5 and this header at 6.
        /// </summary>
        private int _customerPromotionsHeaderIndex;

        /// <summary>
        /// Fixed positions of the leading rows; only the customer header index moves with the data.
        /// </summary>
        private int _freeformPromotionIndex = 0;
        private int _creditStatusHeaderIndex = 1;
        private int _creditStatusIndex = 2;
        private int _currentPromotionsHeaderIndex = 3;
        private bool _dataUpdated = false;
        /// <summary>
        /// Set while the free-form row was the last row clicked, so OnClick ignores a repeated
        /// click on it.
        /// </summary>
        private bool _isFreeFormPromocode = false;

        public event EventHandler<object> CurrentPromoCodeChanged;
        public event EventHandler<string> PaybackCreditStatusClick;

        public PromoCodesListAdapter(CustomerPromocode freeformPromocode, List<CurrentPromoCode> currentPromoCodes,
                                              List<CustomerPromocode> customerPromocodes, object selectedPromocode, AppCompatActivity activity)
        {
            _freeformPromocode = freeformPromocode;
            _currentPromoCodes = currentPromoCodes;
            _customerPromoCodes = customerPromocodes;
            SelectedPromocode = selectedPromocode;
            _activity = activity;
            // _currentPromoCodes must not be null here, since its Count is read at once.
            _customerPromotionsHeaderIndex = _currentPromoCodes.Count + 4;
        }

        public void UpdateDataSet(CustomerPromocode freeformPromocode, List<CurrentPromoCode> currentPromoCodes,
                                           List<CustomerPromocode> customerPromocodes, object selectedPromocode)
        {
            // The list reports no rows until this is called; the codes given here are the ones shown.
            _freeformPromocode = freeformPromocode;
            _currentPromoCodes = currentPromoCodes;
            _customerPromoCodes = customerPromocodes;
            SelectedPromocode = selectedPromocode;
            _dataUpdated = true;
            // Recomputed because the number of current codes may have changed; this method sends
            // no notification, so the RecyclerView is refreshed only when something else asks for
            // it.
            _customerPromotionsHeaderIndex = _currentPromoCodes.Count + 4;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Holders of any other type are left untouched.
            if (!(holder is PromocodeViewHolder viewholder)) return;
            if (position == _freeformPromotionIndex)
            {
                _freeFormPromocodeViewHolder = viewholder;
                // The free-form entry counts as selected only when SelectedPromocode is the very
                // same object as _freeformPromocode, since == on object compares references.
                viewholder.ChkPromoCode.Checked = SelectedPromocode != null && SelectedPromocode == _freeformPromocode;

                if (!string.IsNullOrWhiteSpace(_freeformPromocode?.PromotionCode))
                {
                    // The text is replaced only when it differs, so the field is left alone when
                    // it already shows the stored code, e.g. after the user's own typing was
                    // copied into PromotionCode.
                    if (string.CompareOrdinal(viewholder.LblFreeFormPromocode.Text, _freeformPromocode?.PromotionCode) !=
                        0)
                        viewholder.LblFreeFormPromocode.Text = _freeformPromocode?.PromotionCode;
                }
                else
                {
                    viewholder.LblFreeFormPromocode.Text = string.Empty;
                }

                if (viewholder.ChkPromoCode.Checked)
                {
                    // When the free-form entry is selected, the field takes focus and the soft
                    // keyboard is forced open; with a null activity the keyboard call is skipped.
                    var inputMethodManager = (InputMethodManager)_activity?.GetSystemService(Context.InputMethodService);
                    viewholder.LblFreeFormPromocode.RequestFocus();
                    inputMethodManager?.ToggleSoftInput(ShowFlags.Forced, 0);
                }

                // The checkbox serves as a checkmark: here and in the branches below it is visible
                // only on the selected row.
                viewholder.ChkPromoCode.Visibility = viewholder.ChkPromoCode.Checked ? ViewStates.Visible : ViewStates.Gone;

                // Text typed into the field is written straight back into the free-form code
                // object's PromotionCode.
                viewholder.LblFreeFormPromocode.TextChanged += (sender, args) =>
                {
                    _freeformPromocode.PromotionCode = args.Text.ToString();

                };
            }
            else if (position == _creditStatusHeaderIndex)
            {
                viewholder.LblHeader.Text = Application.Context.Resources.GetString(Resource.String.credit_status);

            }
            else if (position == _currentPromotionsHeaderIndex)
            {
                viewholder.LblHeader.Text = Application.Context.Resources.GetString(Resource.String.current_promotions);

            }
            else if (position > _currentPromotionsHeaderIndex && position < _customerPromotionsHeaderIndex)
            {
                // Current codes start one past their header, so position 4 maps to index 0.
                var currentPromoCode = _currentPromoCodes[position - (_currentPromotionsHeaderIndex + 1)];

                // Entries with an Identifier show title and subtitle and can be checked; entries
                // without one show only their title in LblOnly and are never checked.
                if (!string.IsNullOrWhiteSpace(currentPromoCode.Identifier))
                {
                    viewholder.LblTitle.Visibility = ViewStates.Visible;
                    viewholder.LblTitle.Text = currentPromoCode.Title;

                    viewholder.LblSubTitle.Visibility = ViewStates.Visible;
                    viewholder.LblSubTitle.Text = currentPromoCode.SubTitleTitle;

                    viewholder.LblOnly.Visibility = ViewStates.Gone;

                    // Matched by ordinal Identifier comparison, so a different CurrentPromoCode
                    // object with the same Identifier also shows as checked.
                    viewholder.ChkPromoCode.Checked = SelectedPromocode is CurrentPromoCode pCode && string.CompareOrdinal(pCode.Identifier, currentPromoCode.Identifier) == 0;
                }
                else
                {
                    viewholder.LblTitle.Visibility = ViewStates.Gone;
                    viewholder.LblSubTitle.Visibility = ViewStates.Gone;
                    viewholder.LblOnly.Visibility = ViewStates.Visible;

                    viewholder.LblOnly.Text = currentPromoCode.Title;
                    viewholder.ChkPromoCode.Checked = false;
                }


                viewholder.ChkPromoCode.Visibility = viewholder.ChkPromoCode.Checked ? ViewStates.Visible : ViewStates.Gone;

            }
            else if (position == _customerPromotionsHeaderIndex)
            {
                viewholder.LblHeader.Text = Application.Context.Resources.GetString(Resource.String.your_promo_codes);

            }
            else if (position == _creditStatusIndex)
            {
            }
            else
            {
                // Any remaining position is a customer code. With 2 current codes the header is at
                // 6 and position 7 maps to index 0. The credit status row is caught by the empty
                // branch above and gets no binding.
                var customerPromocode = _customerPromoCodes[position - (_customerPromotionsHeaderIndex + 1)];

                if (!string.IsNullOrWhiteSpace(customerPromocode.Identifier))
                {
                    viewholder.LblTitle.Visibility = ViewStates.Visible;
                    viewholder.LblTitle.Text = customerPromocode.Title;

                    viewholder.LblSubTitle.Visibility = ViewStates.Visible;
                    viewholder.LblSubTitle.Text = customerPromocode.SubTitleTitle;

                    viewholder.LblOnly.Visibility = ViewStates.Gone;
                    // The type test means a current code with the same Identifier does not check a
                    // customer row.
                    viewholder.ChkPromoCode.Checked = SelectedPromocode is CustomerPromocode pCode && string.CompareOrdinal(pCode.Identifier, customerPromocode.Identifier) == 0;
                }
                else
                {
                    viewholder.LblTitle.Visibility = ViewStates.Gone;
                    viewholder.LblSubTitle.Visibility = ViewStates.Gone;
                    viewholder.LblOnly.Visibility = ViewStates.Visible;
                    viewholder.LblOnly.Text = customerPromocode.Title;
                    viewholder.ChkPromoCode.Checked = false;
                }

                viewholder.ChkPromoCode.Visibility = viewholder.ChkPromoCode.Checked ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view;
            // The layout follows the row's role: the three header rows share HeaderItemLayout, and
            // both code lists use PromocodeItemLayout.
            if (viewType == _freeformPromotionIndex)
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.FreeFormPromoCodeItemLayout, parent, false);
            else if (viewType == _creditStatusHeaderIndex)
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.HeaderItemLayout, parent, false);
            else if (viewType == _creditStatusIndex)
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.CreditStatusItemLayout, parent, false);
            else if (viewType == _currentPromotionsHeaderIndex)
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.HeaderItemLayout, parent, false);
            else if (viewType > _currentPromotionsHeaderIndex && viewType < _customerPromotionsHeaderIndex)
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.PromocodeItemLayout, parent, false);
            else if (viewType == _customerPromotionsHeaderIndex)
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.HeaderItemLayout, parent, false);
            else
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.PromocodeItemLayout, parent, false);
            // The holder receives its position-based view type, the click callback and the
            // customer header index.
            var vh = new PromocodeViewHolder(view, viewType, OnClick, _customerPromotionsHeaderIndex);
            return vh;
        }

        /// <summary>
        /// Five fixed rows plus both lists; e.g. 2 current and 3 customer codes give 10 rows,
        /// positions 0 to 9.
        /// </summary>
        public override int ItemCount => _dataUpdated ? _currentPromoCodes.Count + _customerPromoCodes.Count + 5 : 0;

        /// <summary>
        /// Every position is its own view type, so a recycled holder only ever returns to the same
        /// position, and the index fields double as view type values.
        /// </summary>
        public override int GetItemViewType(int position) => position;

        private void OnClick(int position)
        {
            // Negative positions, such as RecyclerView.NoPosition (-1) for a row no longer in the
            // adapter, are ignored.
            if (position < 0)
                return;
            if (position == _freeformPromotionIndex)
            {
                // A second click on the free-form row while it is active does nothing, so neither
                // the event nor the rebind with its keyboard request is repeated.
                if (_isFreeFormPromocode)
                    return;
                _isFreeFormPromocode = true;
                SelectedPromocode = _freeformPromocode;
                CurrentPromoCodeChanged?.Invoke(null, SelectedPromocode);
                NotifyDataSetChanged();
            }
            else
            {
                // Any other click leaves free-form mode, so the next click on row 0 selects it
                // again.
                _isFreeFormPromocode = false;
                // The credit status row raises its own event and keeps the selection. Header
                // clicks change nothing either, yet both still fall through and raise
                // CurrentPromoCodeChanged with the unchanged selection.
                if (position == _creditStatusIndex)
                    PaybackCreditStatusClick?.Invoke(null, null);
                else if (position > _currentPromotionsHeaderIndex && position < _customerPromotionsHeaderIndex)
                {
                    var currentPromo = _currentPromoCodes[position - (_currentPromotionsHeaderIndex + 1)];

                    SelectedPromocode = currentPromo;
                }
                else if (position > _customerPromotionsHeaderIndex)
                {
                    var customerPromo = _customerPromoCodes[position - (_customerPromotionsHeaderIndex + 1)];

                    SelectedPromocode = customerPromo;
                }

                CurrentPromoCodeChanged?.Invoke(null, SelectedPromocode);
                NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Swipe callbacks only redraw the affected row; no entry is removed from the lists.
        /// </summary>
        public void OnItemDismiss(int position) => NotifyItemChanged(position);

        public void OnItemUndo(int position) => NotifyItemChanged(position);

        public void UndoItems() => NotifyDataSetChanged();

        /// <summary>
        /// Maps a position to its model: code objects for code rows and localized header text for
        /// header rows.
        /// </summary>
        public object GetItem(int position)
        {
            if (position == _freeformPromotionIndex)
                return _freeformPromocode;
            if (position == _creditStatusHeaderIndex)
                return Application.Context.Resources.GetString(Resource.String.credit_status);
            // The credit status row returns the same credit_status text as its header.
            if (position == _creditStatusIndex)
                return Application.Context.Resources.GetString(Resource.String.credit_status);

            if (position == _currentPromotionsHeaderIndex)
                return Application.Context.Resources.GetString(Resource.String.current_promotions);
            if (position > _currentPromotionsHeaderIndex && position < _customerPromotionsHeaderIndex)
                return _currentPromoCodes[position - (_currentPromotionsHeaderIndex + 1)];

            // Positions past the customer header index into _customerPromoCodes, so a position at
            // or beyond ItemCount throws from the list indexer.
            return position == _customerPromotionsHeaderIndex ? Application.Context.Resources.GetString(Resource.String.your_promo_codes) : _customerPromoCodes[position - (_customerPromotionsHeaderIndex + 1)];
        }
    }

}
