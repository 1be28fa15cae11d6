/*
 * Shows a mixed list of addresses in a RecyclerView, where each entry is either an Address model
 * or an ExpandoObject carrying the same two lines under lower-camel names. Binding writes both
 * trimmed lines into an AddressViewHolder. A tap sends the choice back through the callback, with
 * an Address for model entries or a place ID for expando entries. Entries of any other type are
 * neither drawn nor reported.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using Android.Graphics;
using Android.Views;
using NordeRo.GlobalBooker.Fragments;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Adapters
{
    public class AddressListAdapter : RecyclerView.Adapter, ITouchHelperAdapter
    {
        private readonly List<object> _addresses;
        private readonly Action<Address, string> _callbackAction;

        public AddressListAdapter(List<object> addresses, Action<Address, string> callbackAction)
        {
            _addresses = addresses;
            _callbackAction = callbackAction;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (!(holder is AddressViewHolder addressViewHolder))
                return;

            object item = _addresses[position];

            switch (item)
            {
                case Address address:
                    // A null line stays null through the ?. chain, leaving that label empty.
                    addressViewHolder.LblAddressLine1.Text = address?.AddressLine1?.Trim();
                    addressViewHolder.LblAddressLine2.Text = address?.AddressLine2?.Trim();
                    break;

                case ExpandoObject expando:
                    // Members are read through dynamic, so an expando without addressLine1 or
                    // addressLine2 throws at runtime instead of showing a blank.
                    addressViewHolder.LblAddressLine1.Text = ((dynamic)expando).addressLine1?.Trim();
                    addressViewHolder.LblAddressLine2.Text = ((dynamic)expando).addressLine2?.Trim();
                    break;

                default:
                    return;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.AddressItemLayout, parent, false);
            AddressViewHolder viewHolder = new AddressViewHolder(itemView, OnClick);

            return viewHolder;
        }

        public override int ItemCount
        {
            get => _addresses.Count;
        }

        public override int GetItemViewType(int position)
        {
            return position;
        }

        private void OnClick(int position)
        {
            // AdapterPosition is negative (NoPosition) when the tapped holder is no longer bound
            // to a row, for example during removal animations, so such taps are dropped.
            if (position < 0)
                return;

            object item = _addresses[position];

            switch (item)
            {
                case Address address:
                    // Exactly one callback argument is non-null: the model for Address entries,
                    // the placeID for expando entries.
                    _callbackAction?.Invoke(address, null);
                    break;

                case ExpandoObject expando:
                    _callbackAction?.Invoke(null, ((dynamic)expando).placeID);
                    break;

                default:
                    return;
            }     
        }

        #region ITouchHelperAdapter implementations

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
