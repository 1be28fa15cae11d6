/*
 * Enables swipe-to-delete on the registered cards list. Swiping a row toward its start edge asks
 * RegisteredCardsFragment to remove that card, and the result decides how the adapter refreshes
 * the row. Drawing, selection and clearing go to ItemTouchHelper's default UI helper, applied only
 * to the holder's CardView. So just that inner card slides, while the rest of the row, such as the
 * delete background, stays in place. Zero drag flags turn dragging off.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;

using AndroidX.RecyclerView.Widget;

using NordeRo.GlobalBooker.Fragments;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Adapters
{
    public class RegisteredCardItemTouchHelperCallback : ItemTouchHelper.SimpleCallback
    {
        private readonly RegisteredCardsListAdapter _adapter;
        private readonly View _view;
        private readonly RegisteredCardsFragment _registeredCardsFragment;


        public RegisteredCardItemTouchHelperCallback(RegisteredCardsListAdapter adapter, View view, RegisteredCardsFragment registeredCardsFragment) 
            : base(0, ItemTouchHelper.Left)
        {
            _adapter = adapter;
            _view = view;
            _registeredCardsFragment = registeredCardsFragment;
        }

        #region ItemTouchHelper.Callback

        public override int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            // These flags take the place of the ones given to the base constructor. Start means
            // left in left-to-right layouts and right in right-to-left ones.
            const int swipeFlags = ItemTouchHelper.Start;

            return MakeMovementFlags(0, swipeFlags);
        }

        public override bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target)
        {
            return true;
        }

        public override void OnSelectedChanged(RecyclerView.ViewHolder viewHolder, int actionState)
        {
            // viewHolder is null when the swipe ends and the state returns to idle, so only a
            // newly selected row is passed to the helper.
            if (viewHolder != null)
            {
                RelativeLayout cardView = ((RegisteredCardsViewHolder)viewHolder).CardView;
                ItemTouchHelper.Callback.DefaultUIUtil.OnSelected(cardView);
            }
        }

        public override void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction)
        {
            // The position is read before RemoveCard runs, and the callback uses this captured
            // value. GetItem returns null for a position outside the list, and then no removal is
            // requested.
            int position = viewHolder.AdapterPosition;
            CreditCardRegistration card = (CreditCardRegistration)_adapter.GetItem(position);

            if (card != null)
                _registeredCardsFragment.RemoveCard(card, (isSuccess) =>
                  {
                      // Both results rebind the row at that position through the adapter.
                      if (isSuccess)
                          _adapter.OnItemDismiss(position);
                      else
                          _adapter.OnItemUndo(position);
                  });
        }

        public override void OnChildDrawOver(Canvas c, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive)
        {
            // Drawing only CardView over the row keeps the delete background visible as the card
            // slides away.
            RelativeLayout cardView = ((RegisteredCardsViewHolder)viewHolder).CardView;
            ItemTouchHelper.Callback.DefaultUIUtil.OnDrawOver(c, recyclerView, cardView, dX, dY, actionState, isCurrentlyActive);
        }

        public override void ClearView(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            RelativeLayout cardView = ((RegisteredCardsViewHolder)viewHolder).CardView;
            // Resets the card's translation once the swipe or its animation finishes, so a
            // recycled holder does not stay offset.
            ItemTouchHelper.Callback.DefaultUIUtil.ClearView(cardView);
        }

        public override void OnChildDraw(Canvas canvas, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive)
        {

            var cardView = ((RegisteredCardsViewHolder)viewHolder).CardView;

            ItemTouchHelper.Callback.DefaultUIUtil.OnDraw(canvas, recyclerView, cardView, dX, dY, actionState, isCurrentlyActive);

        }

        #endregion
    }
}
