/*
 * Shows one saved favourite location as a fixed two-row list, with a name row and an address row,
 * read directly from the FavoriteLocation passed in. RecyclerView gets a FavoriteViewHolder per
 * row from OnCreateViewHolder, and OnBindViewHolder fills its title and value labels by position.
 * A tap travels from the holder's click handler through OnClick to the caller's callback as the
 * row index. The touch-helper methods only ask RecyclerView to redraw rows and leave the favourite
 * untouched.
 */
using System;

using Android.Views;

using AndroidX.RecyclerView.Widget;

using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Adapters
{
    public class FavoriteListAdapter : RecyclerView.Adapter, ITouchHelperAdapter
    {
        private readonly Action<int> _callbackAction;
        private readonly FavoriteLocation _favourite;

        public FavoriteListAdapter(FavoriteLocation favourite, Action<int> callbackAction)
        {
            _callbackAction = callbackAction;
            _favourite = favourite;
        }

        #region implemented abstract members of RecyclerView.Adapter

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (!(holder is FavoriteViewHolder favoriteViewHolder))
            {
                return;
            }

            // Position 0 is the name row. Any other position is the address row, which with
            // ItemCount fixed at 2 means position 1.
            if (position == 0)
            {
                favoriteViewHolder.LblTitle.Text = Android.App.Application.Context.GetString(Resource.String.name);
                favoriteViewHolder.LblValue.Text = _favourite?.Name;
            }
            else
            {
                favoriteViewHolder.LblTitle.Text = Android.App.Application.Context.GetString(Resource.String.address);
                // If either address line is blank, the two lines are joined with no separator and
                // trimmed, so "1 Main St" with a null second line gives "1 Main St". If both are
                // null, C# concatenation yields an empty string, so Trim does not throw. The lines
                // go on separate lines only when both have text.
                if (string.IsNullOrWhiteSpace(_favourite?.Address?.AddressLine1) || string.IsNullOrWhiteSpace(_favourite?.Address?.AddressLine2))
                    favoriteViewHolder.LblValue.Text = $"{(_favourite?.Address?.AddressLine1 + _favourite?.Address?.AddressLine2).Trim()}";
                else
                    favoriteViewHolder.LblValue.Text = $"{_favourite?.Address?.AddressLine1?.Trim()}\n{_favourite?.Address?.AddressLine2?.Trim()}";
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.NewEditFavoriteItem, parent, false);
            FavoriteViewHolder favoriteViewHolder = new FavoriteViewHolder(itemView, OnClick);

            return favoriteViewHolder;
        }

        /// <summary>
        /// There are always two rows, even when _favourite is null; in that case the
        /// null-conditional reads leave the value labels blank.
        /// </summary>
        public override int ItemCount => 2;

        #endregion

        /// <summary>
        /// Returning the position gives each row its own view type, so a holder is reused only for
        /// the same row.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        private void OnClick(int position)
        {
            _callbackAction?.Invoke(position);
        }

        #region implemented abstract members of ITouchHelperAdapter

        /// <summary>
        /// Rebinds the row from the same favourite; nothing is removed.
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
        #endregion
    }
}
