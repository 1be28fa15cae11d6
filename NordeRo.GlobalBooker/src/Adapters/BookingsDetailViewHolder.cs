/*
 * Holds the views for one row of the booking details list, looking up only those that the row's
 * item kind has in its layout. Properties for other kinds stay null, so the adapter must bind each
 * kind only through the views found here. Taps are reported by adapter position for the hide
 * details frame and for split payment, tracker, remarks and tip rows.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

using NordeRo.GlobalBooker.Models;


namespace NordeRo.GlobalBooker.Adapters
{
    public class BookingsDetailViewHolder : RecyclerView.ViewHolder
    {

        public FrameLayout HideDetails { get; }
        public TextView LblEta { get; }
        public ImageView ImgTrackerCount { get; set; }

        public TextView LblTitle { get; }
        public TextView LblDetail { get; }
        public TextView LblPickupTime { get; }

        public BookingsDetailViewHolder(View itemView, BookingItemType bookingItemType, Action<int> listener) : base(itemView)
        {
            switch (bookingItemType)
            {
                // Only the hide details frame takes clicks, not the whole row.
                case BookingItemType.Details:
                    HideDetails = itemView.FindViewById<FrameLayout>(Resource.Id.hideDetailsView);
                    HideDetails.Click += (sender, args) => listener(AdapterPosition);
                    break;
                // Eta and pickup time rows take no clicks.
                case BookingItemType.Eta:
                    LblEta = itemView.FindViewById<TextView>(Resource.Id.lblEta);
                    break;
                case BookingItemType.PickupTime:
                    LblPickupTime = itemView.FindViewById<TextView>(Resource.Id.lblPickupTime);
                    break;
                case BookingItemType.SplitPayment:
                    LblTitle = itemView.FindViewById<TextView>(Resource.Id.txtTitle);
                    LblDetail = itemView.FindViewById<TextView>(Resource.Id.txtValue);
                    itemView.Click += (sender, args) => listener(AdapterPosition);
                    break;
                // The tracker row has no value text; its count is shown as an image.
                case BookingItemType.TrackLorlaZa:
                    LblTitle = itemView.FindViewById<TextView>(Resource.Id.txtTitle);
                    ImgTrackerCount = itemView.FindViewById<ImageView>(Resource.Id.imgTrackerCount);
                    itemView.Click += (sender, args) => listener(AdapterPosition);
                    break;
                case BookingItemType.Remarks:
                    LblTitle = itemView.FindViewById<TextView>(Resource.Id.txtTitle);
                    LblDetail = itemView.FindViewById<TextView>(Resource.Id.txtValue);
                    itemView.Click += (sender, args) => listener(AdapterPosition);
                    break;
                case BookingItemType.Tip:
                    LblTitle = itemView.FindViewById<TextView>(Resource.Id.txtTitle);
                    LblDetail = itemView.FindViewById<TextView>(Resource.Id.txtValue);
                    itemView.Click += (sender, args) => listener(AdapterPosition);
                    break;
                // Other kinds, such as booking number or payment type, get title and value views
                // but no click handler.
                default:
                    LblTitle = itemView.FindViewById<TextView>(Resource.Id.txtTitle);
                    LblDetail = itemView.FindViewById<TextView>(Resource.Id.txtValue);
                    break;
            }
        }
    }

}
