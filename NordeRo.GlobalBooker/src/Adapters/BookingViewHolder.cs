/*
 * Holds the views of one row in the bookings list, which is either a section header or a booking.
 * The constructor compares viewType with the three header positions it is given to decide which
 * views to look up, so the properties of the other kind stay null and IsHeader tells the binder
 * which set exists.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

using NordeRo.GlobalBooker.CustomControl;

namespace NordeRo.GlobalBooker.Adapters
{
    public class BookingViewHolder : RecyclerView.ViewHolder
    {
        public CircleView BkStatusView { get; }
        public TextView LblBookingTitle { get; }
        public TextView LblPickupAddress { get; }
        public TextView LblStatus { get; }
        public TextView LblHeader { get; }

        public bool IsHeader { get; set; }
        public LinearLayout HeaderView { get; set; }

        public BookingViewHolder(View itemView, int viewType, Action<int> listener, int currentBookingsHeaderIndex, int futureBookingsHeaderIndex, int pastBookingsHeaderIndex) : base(itemView)
        {

            // A header index of -1 means that section is empty, and no row position equals it.
            if (viewType == currentBookingsHeaderIndex || viewType == futureBookingsHeaderIndex || viewType == pastBookingsHeaderIndex)
            {
                HeaderView = itemView.FindViewById<LinearLayout>(Resource.Id.llHeader);
                LblHeader = itemView.FindViewById<TextView>(Resource.Id.lblHeader);
                IsHeader = true;
            }
            else
            {
                IsHeader = false;

                BkStatusView = itemView.FindViewById<CircleView>(Resource.Id.circleView);

                LblBookingTitle = itemView.FindViewById<TextView>(Resource.Id.txtBookingTitle);
                LblPickupAddress = itemView.FindViewById<TextView>(Resource.Id.txtPickUpAddress);
                LblStatus = itemView.FindViewById<TextView>(Resource.Id.txtStatus);

                // Only booking rows report taps; header rows get no click handler.
                itemView.Click += (s, e) => listener(AdapterPosition);
            }
        }
    }
}
