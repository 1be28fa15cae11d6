/*
 * Lets the user swipe a row of the tracker-contact list to remove it, but only rows the adapter
 * reports as deletable. A swipe shows a five-second snackbar. Its action asks
 * TrackingDetailsFragment to remove the contact. On the reported outcome, the adapter either marks
 * the row as dismissed or redraws everything. A SnackBarCallback built with the adapter and the
 * swiped position is attached to the same snackbar.
 */
using System;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Snackbar;
using NordeRo.GlobalBooker.Fragments;
using NordeRo.GlobalBooker.Helpers;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Adapters
{
    public class ParentTrackerItemTouchHelperCallback : ItemTouchHelper.SimpleCallback
    {
        private readonly ParentTrackerListAdapter _adapter;
        private readonly View _view;
        private readonly TrackingDetailsFragment _trackingDetailsFragment;

        /// <summary>
        /// Drag directions are zero, so rows can only be swiped and never dragged. The left swipe
        /// given here is replaced per row by the flags from GetMovementFlags.
        /// </summary>
        public ParentTrackerItemTouchHelperCallback(ParentTrackerListAdapter adapter, View view, TrackingDetailsFragment trackingDetailsFragment) :
            base(0, ItemTouchHelper.Left)
        {
            _adapter = adapter;
            _view = view;
            _trackingDetailsFragment = trackingDetailsFragment;
        }

        public override int GetMovementFlags(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            var position = viewHolder.AdapterPosition;
            var canDelete = _adapter.CanDelete(position);
            // Rows for which CanDelete is false get no flags at all, so header, new-contact and
            // manual rows cannot be swiped.
            if (!canDelete)
                return 0;
            var swipeFlags = ItemTouchHelper.Start;
            return MakeMovementFlags(0, swipeFlags);
        }

        /// <summary>
        /// Not reached through a drag, since GetMovementFlags never returns a drag direction.
        /// </summary>
        public override bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target)
        {
            return true;
        }

        public override void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction)
        {
            var position = viewHolder.AdapterPosition;
            // Only deletable rows can be swiped, and CanDelete limits those to added-contact rows.
            // For those rows GetItem returns the data object rather than a header string, so the
            // cast holds.
            var trackLorlaZaContact = (TrackLorlaZaData)_adapter.GetItem(position);

            //Creating a snackbar
            var snackbar = Snackbar.Make(_view, Resource.String.remove, 5000).SetAction(Resource.String.ok, delegate
            {
                // The position and contact are captured at swipe time and used later, when the
                // user taps the action.
                _trackingDetailsFragment.RemoveTrackingContact(trackLorlaZaContact, (isSuccess) =>
                {
                    if (isSuccess)
                        _adapter.OnItemDismiss(position);
                    else
                        _adapter.UndoItems();
                });
            }).AddCallback(new SnackBarCallback(_adapter, viewHolder.AdapterPosition));
            snackbar.Show();
        }
    }
}
