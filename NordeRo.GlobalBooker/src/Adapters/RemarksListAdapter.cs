/*
 * Feeds a RecyclerView with remarks. A first remark without an Identifier is treated as a
 * free-form note, shown in an editable row under its own header, before a header and the standard
 * remarks. The constructor fixes the positions of the headers and the free-form row once.
 * GetItemViewType returns the position, so OnCreateViewHolder, OnBindViewHolder, OnClick and
 * GetItem all map a position back to a remark by subtracting 1 or 2. The selection lives in
 * SelectedRemark and is reported through CurrentRemarkChanged when a standard remark is clicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Adapters
{
    public class RemarksListAdapter : RecyclerView.Adapter, ITouchHelperAdapter
    {
        /// <summary>
        /// Held by reference: the free-form remark's Name is overwritten in place as text is typed.
        /// </summary>
        private readonly List<NameIdentifierPair> _remarks;
        public NameIdentifierPair SelectedRemark;
        public RemarksViewHolder FreeFomRemarksViewHolder;
        private int _freeformRemarkHeaderIndex;
        private int _freeformRemarkIndex;
        private int _standardRemarksHeaderIndex;
        private int _standardRemarksStartIndex;
        public event EventHandler<NameIdentifierPair> CurrentRemarkChanged;

        public RemarksListAdapter(List<NameIdentifierPair> remarks, NameIdentifierPair selectedPromocode)
        {
            _remarks = remarks;
            SelectedRemark = selectedPromocode;

            // A null or empty list also takes the free-form layout, since FirstOrDefault yields
            // null there.
            if (string.IsNullOrWhiteSpace(remarks?.FirstOrDefault()?.Identifier))
            {
                _freeformRemarkHeaderIndex = 0;
                _freeformRemarkIndex = 1;
            }
            else
            {
                // -1 never matches a position, which turns off the free-form header and row.
                _freeformRemarkHeaderIndex = -1;
                _freeformRemarkIndex = -1;
            }
            // With a free-form remark the standard header lands at 2; without one, at 0.
            _standardRemarksHeaderIndex = _freeformRemarkIndex + 1;
            _standardRemarksStartIndex = _standardRemarksHeaderIndex + 1;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (!(holder is RemarksViewHolder viewHolder)) return;
            if (position == _freeformRemarkHeaderIndex)
            {
                viewHolder.LblHeader.Text = Application.Context.Resources.GetString(Resource.String.free_form_notes_header_title);
            }
            else if (position == _freeformRemarkIndex)
            {
                FreeFomRemarksViewHolder = viewHolder;
                viewHolder.LblFreeFormRemark.TextChanged -= OnFreeFormTextChanged;
                // The free-form checkbox is checked, and so shown, only when the first remark
                // already has text.
                if (!string.IsNullOrWhiteSpace(_remarks?.FirstOrDefault()?.Name))
                {
                    viewHolder.LblFreeFormRemark.Text = _remarks?.FirstOrDefault()?.Name;
                    viewHolder.ChkRemark.Checked = true;
                }
                else
                {
                    viewHolder.LblFreeFormRemark.Text = string.Empty;
                    viewHolder.ChkRemark.Checked = false;
                }

                // The handler is detached while the text is set and attached once afterwards, so a
                // rebound holder carries a single handler that writes into the first remark.
                viewHolder.LblFreeFormRemark.TextChanged += OnFreeFormTextChanged;
                viewHolder.ChkRemark.Visibility = viewHolder.ChkRemark.Checked ? ViewStates.Visible : ViewStates.Gone;
            }
            else if (position == _standardRemarksHeaderIndex)
            {
                viewHolder.LblHeader.Text = Application.Context.Resources.GetString(Resource.String.standard_notes_header_title);
            }
            else if (position > _standardRemarksHeaderIndex)
            {
                // Maps a position back to a remark: with a free-form remark, position 3 is
                // remarks[1]; without one, position 1 is remarks[0].
                var oldIndex = !string.IsNullOrWhiteSpace(_remarks?.FirstOrDefault()?.Identifier)
                                  ? _remarks?.ElementAt(position - 1)
                                  : _remarks?.ElementAt(position - 2);

                viewHolder.LblRemark.Text = oldIndex?.Name;
                // A row is checked when its Identifier ordinally equals the selected remark's
                // Identifier.
                viewHolder.ChkRemark.Checked = string.CompareOrdinal(oldIndex?.Identifier, SelectedRemark?.Identifier) == 0;

                viewHolder.ChkRemark.Visibility = viewHolder.ChkRemark.Checked ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view;
            if (viewType == _freeformRemarkHeaderIndex)
            {
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.HeaderItemLayout, parent, false);
                // Header holders get no remark and no listener, so the holder looks up only its
                // header label.
                var vh = new RemarksViewHolder(view, null, null);
                return vh;
            }
            else if (viewType == _freeformRemarkIndex)
            {
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.FreeFormRemarksItemLayout, parent, false);
                // The free-form holder is given the first remark, whose blank Identifier makes the
                // holder fetch the edit field and checkbox.
                var vh = new RemarksViewHolder(view, _remarks?.FirstOrDefault(), OnClick);
                return vh;
            }
            else if (viewType == _standardRemarksHeaderIndex)
            {
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.HeaderItemLayout, parent, false);
                var vh = new RemarksViewHolder(view, null, null);
                return vh;
            }
            else
            {
                view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.RemarksItemLayout, parent, false);
                // Because view type equals position, each standard holder is fixed at creation to
                // the remark found by the same mapping used when binding.
                var currentIndex = !string.IsNullOrWhiteSpace(_remarks?.FirstOrDefault()?.Identifier)
                                  ? _remarks?.ElementAt(viewType - 1)
                                  : _remarks?.ElementAt(viewType - 2);
                var vh = new RemarksViewHolder(view, currentIndex, OnClick);
                return vh;
            }
        }

        /// <summary>
        /// With a free-form remark, 4 remarks give 6 rows: two headers, the free-form row and 3
        /// standard rows. Without one, 4 remarks plus a header give 5. A null list yields 0 through
        /// the null-coalescing fallback.
        /// </summary>
        public override int ItemCount => _remarks?.Count + (_freeformRemarkHeaderIndex == -1 ? 0 : 1) + 1 ?? 0;

        public override int GetItemViewType(int position) => position;

        private void OnClick(int position)
        {
            if (position == _freeformRemarkIndex)
            {
                // Selecting the free-form row makes the first remark current and refreshes the
                // checkmarks without raising CurrentRemarkChanged.
                SelectedRemark = _remarks.ElementAt(0);
                NotifyDataSetChanged();
            }
            else if (position > _standardRemarksHeaderIndex)
            {

                var remark = string.IsNullOrWhiteSpace(_remarks?.ElementAt(0).Identifier) ? _remarks.ElementAt(position - 2) : _remarks.ElementAt(position - 1);
                // A remark whose Identifier is MTICLEARREMARK clears the selection, so listeners
                // receive null.
                SelectedRemark = string.CompareOrdinal(remark.Identifier, "MTICLEARREMARK") == 0 ? null : remark;
                // This branch raises the event but requests no refresh of the rows.
                CurrentRemarkChanged?.Invoke(this, SelectedRemark);
            }
        }
        private void OnFreeFormTextChanged(object sender, TextChangedEventArgs args)
        {
            // Blank text leaves both the selection and the stored name unchanged; any other text
            // selects the first remark and becomes its Name.
            if (!string.IsNullOrWhiteSpace(args?.Text?.ToString()))
            {
                SelectedRemark = _remarks.FirstOrDefault();
                SelectedRemark.Name = args.Text.ToString();
            }
        }

        public void OnItemDismiss(int position) => NotifyItemChanged(position);

        public void OnItemUndo(int position) => NotifyItemChanged(position);

        public void UndoItems() => NotifyDataSetChanged();

        public object GetItem(int position)
        {
            if (position == _freeformRemarkHeaderIndex)
                return Application.Context.Resources.GetString(Resource.String.free_form_notes_header_title);
            if (position == _freeformRemarkIndex)
                return _remarks?.ElementAt(0);

            if (position == _standardRemarksHeaderIndex)
                return Application.Context.Resources.GetString(Resource.String.standard_notes_header_title);

            // Remaining positions use the same minus-2 or minus-1 mapping as binding.
            return string.IsNullOrWhiteSpace(_remarks?.ElementAt(0).Identifier) ? _remarks.ElementAt(position - 2) : _remarks.ElementAt(position - 1);
        }
    }
}
