/*
 * Looks up one row's title and value labels by id and passes each tap to the adapter as the
 * holder's adapter position at the moment of the tap. That position can be -1 (NoPosition) while
 * the row is being removed or rebound.
 */
using System;

using Android.Views;
using Android.Widget;

using AndroidX.RecyclerView.Widget;

namespace NordeRo.GlobalBooker.Adapters
{
    public class FavoriteViewHolder : RecyclerView.ViewHolder
    {
        public TextView LblTitle { get; }
        public TextView LblValue { get; }

        public FavoriteViewHolder(View itemView, Action<int> listener)
            : base(itemView)
        {
            LblTitle = itemView.FindViewById<TextView>(Resource.Id.txtTitle);
            LblValue = itemView.FindViewById<TextView>(Resource.Id.txtValue);
            itemView.Click += (s, e) => listener(base.AdapterPosition);
        }
    }
}
