/*
 * Lists a place's data fields as rows. Boolean fields become a title with a checkbox, and every
 * other type becomes a title with a details text. Positions double as view types, so
 * OnCreateViewHolder reads the field at that index to pick the layout and pass its type to the
 * holder. OnBindViewHolder reads the same index to fill the views. A tap is turned back into the
 * DataField at that position and handed to the callback.
 */
using System;
using System.Collections.Generic;

using Android.Views;

using AndroidX.RecyclerView.Widget;

using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Adapters
{
    public class PlaceDetailsListAdapter : RecyclerView.Adapter, ITouchHelperAdapter
    {
        private Action<DataField> _callbackAction;
        private IList<DataField> _dataFields;

        #region Constructors

        public PlaceDetailsListAdapter(IList<DataField> dataFields, Action<DataField> callbackAction)
        {
            _dataFields = dataFields;
            _callbackAction = callbackAction;
        }

        #endregion

        #region implemented abstract members of RecyclerView.Adapter

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (!(holder is PlaceDetailsViewHolder))
            {
                return;
            }

            var placeDetailsViewHolder = holder as PlaceDetailsViewHolder;

            DataField dataField = _dataFields[position];

            if(dataField.DataType == PlaceTagDataType.Boolean)
            {
                placeDetailsViewHolder.LblTitle.Text = dataField.Description;
                // The box is ticked unless FieldContent equals the cross mark under an ordinal
                // comparison. Any other text ticks it, including null, which String.Compare orders
                // before every string.
                placeDetailsViewHolder.ChkValue.Checked = string.Compare(dataField.FieldContent, "❌", StringComparison.Ordinal) != 0;
            }
            else
            {
                // A hint shows only while the details text is empty, so a blank mandatory field
                // reads as required.
                placeDetailsViewHolder.LblDetails.Hint = dataField.IsMandatory ? Android.App.Application.Context.Resources.GetString(Resource.String.required) : "";
                placeDetailsViewHolder.LblTitle.Text = dataField.Description;
                placeDetailsViewHolder.LblDetails.Text = dataField.FieldContent;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var dataField = _dataFields[viewType];
            View itemView = LayoutInflater.From(parent.Context).Inflate(dataField.DataType == PlaceTagDataType.Boolean ? Resource.Layout.DataTypeCheckboxItemLayout : Resource.Layout.DataTypeValueItemLayout, parent, false);
            PlaceDetailsViewHolder viewHolder = new PlaceDetailsViewHolder(itemView, dataField.DataType, OnClick);

            return viewHolder;
        }

        /// <summary>
        /// A null or empty list gives 0 rows, so nothing is created or bound.
        /// </summary>
        public override int ItemCount => _dataFields?.Count > 0 ? _dataFields.Count : 0;

        #endregion

        public override int GetItemViewType(int position)
        {
            return position;
        }

        /// <summary>
        /// Indexes the list without a range check, so the tapped position must lie within it.
        /// </summary>
        private void OnClick(int position)
        {
            DataField dataField = _dataFields[position];

            _callbackAction?.Invoke(dataField);
        }

        #region implemented abstract members of ITouchHelperAdapter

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

        #endregion
    }
}
