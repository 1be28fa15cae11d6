/*
 * Lists the recent locations kept in GlobalBookerModel.Instance.BookingHistory under one header
 * row, and hands the tapped location to the callback given at construction. Row 0 is the header
 * and row n shows RecentLocations[n - 1]. Each position is its own view type, and type 0 gets the
 * header layout. The adapter keeps no copy of the data, so every count, bind and click reads the
 * shared model at that moment.
 */
using System;
using Android.App;
using Android.Views;
using NordeRo.GlobalBooker.Models;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Interfaces;

namespace NordeRo.GlobalBooker.Adapters
{
    public class RecentLocationsListAdapter : RecyclerView.Adapter, ITouchHelperAdapter
    {
        private readonly Action<BookingLocation> _callbackAction;
        //Creating Constructor
        public RecentLocationsListAdapter(Action<BookingLocation> callbackAction)
        {
            _callbackAction = callbackAction;
        }

        //This method update a specific row in listview
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (!(holder is RecentLocationViewHolder viewHolder))
                return;
            if (position == 0)
                viewHolder.LblHeader.Text = Application.Context.Resources.GetString(Resource.String.recent_locations);
            else
            {
                // Row 1 shows the first recent location, hence the - 1.
                var bookingLocation = GlobalBookerModel.Instance.BookingHistory?.RecentLocations[position - 1]?.Address;

                // If either line is blank, both are joined into the first label and the second
                // label is hidden; lines "A" and empty show "A" alone. A null line joins as empty
                // text.
                if (string.IsNullOrWhiteSpace(bookingLocation?.AddressLine1)
                    || string.IsNullOrWhiteSpace(bookingLocation?.AddressLine2))
                {
                    viewHolder.LblAddressLine1.Text = bookingLocation?.AddressLine1 + bookingLocation?.AddressLine2;
                    viewHolder.LblAddressLine2.Visibility = ViewStates.Gone;
                }
                else
                {
                    // Visibility is restored here because an earlier bind of this row may have
                    // hidden the label.
                    viewHolder.LblAddressLine2.Visibility = ViewStates.Visible;

                    viewHolder.LblAddressLine1.Text = bookingLocation?.AddressLine1;
                    viewHolder.LblAddressLine2.Text = bookingLocation?.AddressLine2;
                }
            }
        }

        //Creating view for row defined
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context)
                .Inflate(viewType == 0 ? Resource.Layout.HeaderItemLayout : Resource.Layout.AddressItemLayout, parent, false);
            var vh = new RecentLocationViewHolder(itemView, viewType, OnClick);
            return vh;
        }

        //Returning count of rows in our data source
        public override int ItemCount =>
            //Adding 1 extra space for title/header
            GlobalBookerModel.Instance.BookingHistory?.RecentLocations?.Count > 0 ? GlobalBookerModel.Instance.BookingHistory.RecentLocations.Count + 1 : 0;

        //Overriding ItemViewType in recyclerview
        public override int GetItemViewType(int position)
        {
            return position;
        }

        private void OnClick(int position)
        {
            // Undoes the header offset, so position 1 passes the first location. Clicks come only
            // from non-header rows.
            var locationData = GlobalBookerModel.Instance.BookingHistory?.RecentLocations[position - 1];
            _callbackAction?.Invoke(locationData);
        }

        #region ItemTouchHelperAdapter Implementation
        public void OnItemDismiss(int position)
        {
            // Swipe actions only redraw the row; nothing is removed from the model.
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
