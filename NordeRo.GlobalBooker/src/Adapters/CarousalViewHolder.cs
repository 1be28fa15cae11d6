/*
 * Holds the views of one carousel card: a default pane with an icon and a label, a modified pane
 * with a header and a detail, and, for the fare-estimate card, a progress bar. The adapter
 * switches between them by changing their visibility.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Models;
using System;

namespace NordeRo.GlobalBooker.Adapters
{
    public class CarousalViewHolder : RecyclerView.ViewHolder
    {
        public View ParentView { get; }
        public RelativeLayout DefaultView { get; }
        public ImageView CarousalImage { get; }
        public TextView LblCarousal { get; }

        public RelativeLayout ModifiedView { get; }
        public TextView LblHeader { get; }
        public TextView LblDetail { get; }

        public ProgressBar EstimateProgressBar { get; }

        /// <summary>
        /// The feature only decides which lookups run. Both branches find the same panes and
        /// labels, but only the FareEstimate branch looks up the progress bar, so
        /// EstimateProgressBar stays null for every other feature.
        /// </summary>
        public CarousalViewHolder(View itemView, BookingFeature feature, Action<int> listener) : base(itemView)
        {
            ParentView = itemView;

            if (feature.BookingFeatureType == BookingFeatureType.FareEstimate)
            {
                DefaultView = itemView.FindViewById<RelativeLayout>(Resource.Id.rlDefaultValue);
                CarousalImage = itemView.FindViewById<ImageView>(Resource.Id.imgItem);
                LblCarousal = itemView.FindViewById<TextView>(Resource.Id.lblCarousal);
                LblCarousal.Gravity = GravityFlags.CenterHorizontal;

                EstimateProgressBar = itemView.FindViewById<ProgressBar>(Resource.Id.estimateProgressBar);
                // This later assignment replaces the horizontal gravity set just above, so the
                // estimate label is centred both ways.
                LblCarousal.Gravity = GravityFlags.Center;

                ModifiedView = itemView.FindViewById<RelativeLayout>(Resource.Id.rlModifiedValue);
                LblHeader = itemView.FindViewById<TextView>(Resource.Id.lblHeader);
                LblHeader.Gravity = GravityFlags.CenterHorizontal;
                LblDetail = itemView.FindViewById<TextView>(Resource.Id.lblDetail);
                LblDetail.Gravity = GravityFlags.CenterHorizontal;

                // AdapterPosition is read when the tap happens, not when the holder is built, so
                // the listener gets the card's current position.
                itemView.Click += (s, e) => listener(AdapterPosition);
            }
            else
            {
                DefaultView = itemView.FindViewById<RelativeLayout>(Resource.Id.rlDefaultValue);
                CarousalImage = itemView.FindViewById<ImageView>(Resource.Id.imgItem);
                LblCarousal = itemView.FindViewById<TextView>(Resource.Id.lblCarousal);
                LblCarousal.Gravity = GravityFlags.CenterHorizontal;

                ModifiedView = itemView.FindViewById<RelativeLayout>(Resource.Id.rlModifiedValue);
                LblHeader = itemView.FindViewById<TextView>(Resource.Id.lblHeader);
                LblHeader.Gravity = GravityFlags.CenterHorizontal;
                LblDetail = itemView.FindViewById<TextView>(Resource.Id.lblDetail);
                LblDetail.Gravity = GravityFlags.CenterHorizontal;

                itemView.Click += (s, e) => listener(AdapterPosition);
            }
        }
    }
}
