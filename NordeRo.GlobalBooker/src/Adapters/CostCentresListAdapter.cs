/*
 * Shows cost centres as a sectioned list and tracks which one is selected. If the first entry's
 * Identifier is blank, that entry is a free-form cost centre. The layout is then: row 0 is a
 * header, row 1 is an editable free-form field, row 2 is the standard header, and rows 3 and up
 * hold list entries 1 and up. Otherwise there is no free-form section: row 0 is the standard
 * header, and rows 1 and up hold entries 0 and up. Every method maps positions with the same
 * offsets, and GetItemViewType returns the position so that OnCreateViewHolder can choose a layout
 * by row.
 */
using System.Linq;
using Android.Text;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Models;
using System;
using System.Collections.Generic;

namespace NordeRo.GlobalBooker.Adapters
{
    public class CostCentresListAdapter : RecyclerView.Adapter
        , ITouchHelperAdapter
    {
        private readonly List<NameIdentifierPair> _costCentres;
        /// <summary>
        /// Replaced by taps on standard rows, by non-blank text typed into the free-form field, and
        /// by OnClick on the free-form row.
        /// </summary>
        public NameIdentifierPair SelectedCostCentre;

        /// <summary>
        /// Set to the holder most recently bound at the free-form row, so code outside the adapter
        /// can reach that field.
        /// </summary>
        public CostCentresViewHolder FreeFomCostCentreViewHolder;

        readonly int _freeformCostCentreHeaderIndex;
        readonly int _freeformCostCentreIndex;
        readonly int _standardCostCentresHeaderIndex;

        public event EventHandler<NameIdentifierPair> CurrentCostCentreChanged;

        public CostCentresListAdapter(List<NameIdentifierPair> costCentres, NameIdentifierPair selectedCostCentre)
        {
            _costCentres = costCentres;
            SelectedCostCentre = selectedCostCentre;

            // A null or empty list also takes this branch, because FirstOrDefault then gives null.
            if (string.IsNullOrWhiteSpace(costCentres?.FirstOrDefault()?.Identifier))
            {
                _freeformCostCentreHeaderIndex = 0;
                _freeformCostCentreIndex = 1;
            }
            else
            {
                _freeformCostCentreHeaderIndex = -1;
                _freeformCostCentreIndex = -1;
            }

            // The standard header sits directly after the free-form field: row 2 with a free-form
            // entry, row 0 without one (-1 + 1).
            _standardCostCentresHeaderIndex = _freeformCostCentreIndex + 1;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (!(holder is CostCentresViewHolder viewHolder)) return;

            if (position == _freeformCostCentreHeaderIndex)
            {
                viewHolder.LblHeader.Text = Android.App.Application.Context.Resources.GetString(Resource.String.free_form_cost_centre);
            }
            else if (position == _freeformCostCentreIndex)//free comment cost centre field
            {
                FreeFomCostCentreViewHolder = viewHolder;

                if (!string.IsNullOrWhiteSpace(_costCentres?.FirstOrDefault()?.Name))
                {
                    viewHolder.LblFreeFormCostCentre.Text = _costCentres?.FirstOrDefault()?.Name;
                    viewHolder.ChkCostCentre.Checked = true;
                }
                else
                {
                    viewHolder.LblFreeFormCostCentre.Text = string.Empty;
                    viewHolder.ChkCostCentre.Checked = false;
                }

                // Any non-blank text selects the free-form entry and writes the text into its
                // Name. Blank text leaves the current selection as it is.
                viewHolder.LblFreeFormCostCentre.TextChanged += (sender, args) =>
                {
                    if (!string.IsNullOrWhiteSpace(args?.Text?.ToString()))
                    {
                        var freeFormCostCentre = _costCentres?.FirstOrDefault();
                        if (freeFormCostCentre != null)
                        {
                            SelectedCostCentre = freeFormCostCentre;
                            SelectedCostCentre.Name = args.Text.ToString();
                        }
                    }
                };
                // The checkbox acts as a selection marker: it is hidden unless it is checked.
                viewHolder.ChkCostCentre.Visibility = viewHolder.ChkCostCentre.Checked ? ViewStates.Visible : ViewStates.Gone;
            }
            else if (position == _standardCostCentresHeaderIndex) //standard cost centres header
            {
                viewHolder.LblHeader.Text = Android.App.Application.Context.Resources.GetString(Resource.String.standard_cost_centre);
            }
            else if (position > _standardCostCentresHeaderIndex) //standard cost centre fields
            {
                NameIdentifierPair item;
                // Example with entries [blank-id, A, B]: row 3 maps to index 1 (A). With entries
                // [A, B], row 1 maps to index 0 (A).
                if (!string.IsNullOrWhiteSpace(_costCentres?.FirstOrDefault()?.Identifier))
                {
                    item = _costCentres?.ElementAt(position - 1);
                }
                else
                {
                    item = _costCentres?.ElementAt(position - 2);
                }

                viewHolder.LblCostCentre.Text = item?.Name;
                // The ordinal comparison returns 0 when both identifiers are null, so that case
                // also counts as selected.
                viewHolder.ChkCostCentre.Checked = string.CompareOrdinal(item?.Identifier, SelectedCostCentre?.Identifier) == 0;
                viewHolder.ChkCostCentre.Visibility = viewHolder.ChkCostCentre.Checked ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        /// <summary>
        /// viewType is the position, so each branch below matches one row kind. Header holders get
        /// neither an item nor a listener.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view;
            if (viewType == _freeformCostCentreHeaderIndex) //free comment cost centre header item
            {
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.HeaderItemLayout, parent, false);
                return new CostCentresViewHolder(view, null, null);
            }

            if (viewType == _freeformCostCentreIndex)//free comment cost centre field
            {
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.FreeFormCostCentreItemLayout, parent, false);
                var item = _costCentres?.FirstOrDefault();
                return new CostCentresViewHolder(view, item, OnClick);
            }

            if (viewType == _standardCostCentresHeaderIndex)//standard cost centre header item
            {
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.HeaderItemLayout, parent, false);
                return new CostCentresViewHolder(view, null, null);
            }

            view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.CostCentreItemLayout, parent, false);
            NameIdentifierPair costCentre;
            if (!string.IsNullOrWhiteSpace(_costCentres?.FirstOrDefault()?.Identifier))
            {
                costCentre = _costCentres?.ElementAt(viewType - 1);
            }
            else
            {
                costCentre = _costCentres?.ElementAt(viewType - 2);
            }
            return new CostCentresViewHolder(view, costCentre, OnClick);
        }

        /// <summary>
        /// One extra row for the free-form header, plus one for the standard header. Example: 4
        /// entries with a blank first Identifier give 4 + 1 + 1 = 6 rows (0–5). 3 entries without a
        /// free-form entry give 3 + 0 + 1 = 4 rows.
        /// </summary>
        public override int ItemCount => (_costCentres?.Count ?? 0) + (_freeformCostCentreHeaderIndex == -1 ? 0 : 1) + 1;

        public override int GetItemViewType(int position)
        {
            return position;
        }

        /// <summary>
        /// Choosing the free-form entry redraws every row so the checkboxes refresh. Choosing a
        /// standard row raises CurrentCostCentreChanged instead and does not redraw here.
        /// </summary>
        void OnClick(int position)
        {
            if (position == _freeformCostCentreIndex) //free form cost centre
            {
                SelectedCostCentre = _costCentres.ElementAt(0);
                NotifyDataSetChanged();
            }
            else if (position > _standardCostCentresHeaderIndex)
            {
                var data = string.IsNullOrWhiteSpace(_costCentres.ElementAt(0).Identifier) ? _costCentres?.ElementAt(position - 2) : _costCentres?.ElementAt(position - 1);
                SelectedCostCentre = data;
                CurrentCostCentreChanged?.Invoke(this, SelectedCostCentre);
            }
        }

        /// <summary>
        /// Only rebinds the row; the list itself is not changed.
        /// </summary>
        public void OnItemDismiss(int position)
        {
            NotifyItemChanged(position);
        }

        public void OnItemUndo(int position)
        {
            NotifyItemChanged(position);
        }

        public void UndoItems()
        {
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Header rows return a string resource, the free-form row returns entry 0, and the other
        /// rows use the same offsets as binding.
        /// </summary>
        public object GetItem(int position)
        {
            if (position == _freeformCostCentreHeaderIndex)
            {
                return Android.App.Application.Context.Resources.GetString(Resource.String.free_form_notes_header_title);
            }

            if (position == _freeformCostCentreIndex)
            {
                return _costCentres?.ElementAt(0);
            }

            if (position == _standardCostCentresHeaderIndex)
            {
                return Android.App.Application.Context.Resources.GetString(Resource.String.standard_notes_header_title);
            }

            return string.IsNullOrWhiteSpace(_costCentres?.ElementAt(0).Identifier) ? _costCentres?.ElementAt(position - 2) : _costCentres?.ElementAt(position - 1);
        }
    }
}
