/*
 * Shows the user's registered payment cards, one RegisteredCardsViewHolder per card, and raises
 * CardSelected with the tapped card. The card list is shared by reference with the caller. The
 * swipe callback reads cards through GetItem, and the removal result returns through OnItemDismiss
 * or OnItemUndo, which only ask RecyclerView to redraw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Views;

using AndroidX.RecyclerView.Widget;

using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Adapters
{
    public class RegisteredCardsListAdapter : RecyclerView.Adapter, ITouchHelperAdapter
    {
        private readonly List<CreditCardRegistration> _cards;

        /// <summary>
        /// Raised from OnClick with the card at the tapped position; with no subscribers, nothing
        /// happens.
        /// </summary>
        public event EventHandler<CreditCardRegistration> CardSelected;

        public RegisteredCardsListAdapter(List<CreditCardRegistration> cards)
        {
            _cards = cards;
        }


        #region Implemented Abstract Method

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (!(holder is RegisteredCardsViewHolder registeredCardsViewHolder))
            {
                return;
            }

            CreditCardRegistration card = _cards[position];
            registeredCardsViewHolder.Update(card);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.CardSummeryItemLayout, parent, false);
            RegisteredCardsViewHolder viewHolder = new RegisteredCardsViewHolder(itemView, OnClick);

            return viewHolder;
        }

        public override int ItemCount => _cards.Count; 
        #endregion

        /// <summary>
        /// One view type per position, so a holder is reused only for the same row.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        #region implemented abstract members of ITouchHelperAdapter

        /// <summary>
        /// Rebinds the row at this position from whatever the list currently holds there.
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

        /// <summary>
        /// Returns null when the position is past the end instead of throwing. With 3 cards,
        /// position 3 fails the check 3 &gt;= 4. A negative position also returns null.
        /// </summary>
        public object GetItem(int position)
        {
            return position >= 0 && _cards?.Count >= position + 1 ? _cards?.ElementAt(position) : null;
        }

        private void OnClick(int position)
        {
            // Unlike GetItem, this indexes the list directly, so the position must be within
            // range.
            CreditCardRegistration creditCardRegistration = _cards[position];
            CardSelected?.Invoke(this, creditCardRegistration);
        }
    }
}
