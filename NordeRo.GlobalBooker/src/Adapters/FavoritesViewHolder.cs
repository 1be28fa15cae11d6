/*
 * Holds the views of one favourite row: a delete background and, in front of it, the foreground
 * view that swipe handling moves. Both address labels sit in the row, and a click reports the
 * row's current position to the adapter.
 */
using System;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace NordeRo.GlobalBooker.Adapters
{
    public class FavoritesViewHolder : RecyclerView.ViewHolder
    {
        public RelativeLayout DeleteBackGround { get; }
        /// <summary>
        /// The only view the swipe callback moves, so the delete background stays still and shows
        /// through as the row slides.
        /// </summary>
        public RelativeLayout FavoriteView { get; set; }
        public TextView LblAddressLine1 { get; }
        public TextView LblAddressLine2 { get; }
        public FavoritesViewHolder(View itemView, Action<int> listener) : base(itemView)
        {
            DeleteBackGround = itemView.FindViewById<RelativeLayout>(Resource.Id.rlDeleteBackground);
            FavoriteView = itemView.FindViewById<RelativeLayout>(Resource.Id.rlFavouriteView);
            LblAddressLine1 = itemView.FindViewById<TextView>(Resource.Id.lblAddressLine1);
            LblAddressLine2 = itemView.FindViewById<TextView>(Resource.Id.lblAddressLine2);

            itemView.Click += (s, e) => listener(AdapterPosition);
        }
    }
}
