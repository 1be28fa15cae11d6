/*
 * Lists saved favourite locations, and reports a tapped favourite to the callback given at
 * construction. As the ITouchHelperAdapter used by FavoriteItemTouchHelperCallback, it returns
 * items for swiped rows and redraws them afterwards. Rows are read by position straight from the
 * caller's list, which this adapter never modifies.
 */
using System.Linq;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Models;
using System;
using System.Collections.Generic;

namespace NordeRo.GlobalBooker.Adapters
{
    public class FavoritesListAdapter : RecyclerView.Adapter
        , ITouchHelperAdapter
    {
        readonly List<FavoriteLocation> _favouriteLocations;
        readonly Action<FavoriteLocation> _callbackAction;

        public FavoritesListAdapter(List<FavoriteLocation> favoriteLocations, Action<FavoriteLocation> callbackAction)
        {
            _favouriteLocations = favoriteLocations;
            _callbackAction = callbackAction;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (!(holder is FavoritesViewHolder viewHolder)) return;

            var favorite = _favouriteLocations.ElementAt(position);
            viewHolder.LblAddressLine1.Text = favorite?.Name;
            // Newlines in the address become spaces so that it shows on a single line.
            viewHolder.LblAddressLine2.Text = favorite?.Address?.HomeScreenAddress?.Replace('\n', ' ');
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.FavoriteItemLayout, parent, false);
            var vh = new FavoritesViewHolder(view, OnClick);
            return vh;
        }

        public override int ItemCount => _favouriteLocations?.Count ?? 0;

        public override int GetItemViewType(int position)
        {
            // Returns the position as the view type. Every row uses the same layout regardless.
            return position;
        }

        void OnClick(int position)
        {
            var favorite = _favouriteLocations.ElementAt(position);
            _callbackAction?.Invoke(favorite);
        }

        /// <summary>
        /// Dismiss and undo both only rebind the row, which puts a swiped row's view back in place.
        /// Removing the item from the list is left to other code.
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
        /// Used by the swipe callback to find the favourite behind a swiped row.
        /// </summary>
        public object GetItem(int position)
        {
            return _favouriteLocations.ElementAt(position);
        }
    }
}
