/*
 * Adds swipe-to-delete to the favourites list. Only the row's foreground FavoriteView moves,
 * through DefaultUIUtil, so the delete background underneath stays visible. When a swipe finishes,
 * it asks FavoritesFragment to remove that favourite. Whatever the result, it has the adapter
 * rebind the row, which returns the swiped view to its place.
 */
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Adapters;
using NordeRo.GlobalBooker.Fragments;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Helpers
{
    public class FavoriteItemTouchHelperCallback : ItemTouchHelper.SimpleCallback
    {
        private readonly FavoritesListAdapter _adapter;
        private readonly View _view;
        private readonly FavoritesFragment _favoritesFragment;

        public FavoriteItemTouchHelperCallback(FavoritesListAdapter adapter, View view, FavoritesFragment favoritesFragment)
            : base(0, ItemTouchHelper.Left)
        {
            _adapter = adapter;
            _view = view;
            _favoritesFragment = favoritesFragment;
        }

        public override int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            // Start is left in left-to-right layouts and right in right-to-left ones. These flags,
            // not the ones given to the constructor, are what the helper uses.
            const int swipeFlags = ItemTouchHelper.Start;

            return MakeMovementFlags(0, swipeFlags);

        }

        public override bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target)
        {
            // Drag flags are zero, so this method is never reached by a drag.
            return true;
        }

        public override void OnSelectedChanged(RecyclerView.ViewHolder viewHolder, int actionState)
        {
            // viewHolder is null when the selection ends, so that call is skipped.
            if (viewHolder != null)
            {
                var foregroundView = ((FavoritesViewHolder)viewHolder).FavoriteView;
                DefaultUIUtil.OnSelected(foregroundView);
            }
        }

        public override void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction)
        {
            // The position is read before the asynchronous removal, so the callback below rebinds
            // the row that was swiped.
            var position = viewHolder.AdapterPosition;
            var favorite = (FavoriteLocation)_adapter.GetItem(position);

            _favoritesFragment.RemoveFavorite(favorite, isSuccess =>
            {
                // Success goes to OnItemDismiss and failure to OnItemUndo. In FavoritesListAdapter
                // both only rebind the row.
                if (isSuccess)
                    _adapter.OnItemDismiss(position);

                else
                    _adapter.OnItemUndo(position);
            });
        }

        public override void OnChildDrawOver(Canvas c, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive)
        {
            // The cast assumes every row comes from FavoritesListAdapter.
            var foregroundView = ((FavoritesViewHolder)viewHolder).FavoriteView;
            DefaultUIUtil.OnDrawOver(c, recyclerView, foregroundView, dX, dY, actionState, isCurrentlyActive);
        }

        public override void ClearView(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            var foregroundView = ((FavoritesViewHolder)viewHolder).FavoriteView;
            // Resets the foreground view's translation when the interaction ends.
            DefaultUIUtil.ClearView(foregroundView);
        }

        public override void OnChildDraw(Canvas canvas, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX,
            float dY, int actionState, bool isCurrentlyActive)
        {
            var foregroundView = ((FavoritesViewHolder)viewHolder).FavoriteView;
            DefaultUIUtil.OnDraw(canvas, recyclerView, foregroundView, dX, dY, actionState, isCurrentlyActive);
        }
    }
}
