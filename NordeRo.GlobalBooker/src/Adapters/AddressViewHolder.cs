/*
 * Holds the two address labels of an inflated row and forwards each click to the listener with the
 * holder's current adapter position, which can be negative when unbound.
 */
using System;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace NordeRo.GlobalBooker.Adapters
{
    public class AddressViewHolder : RecyclerView.ViewHolder
    {
        public TextView LblAddressLine1 { get; }
        public TextView LblAddressLine2 { get; }

        public AddressViewHolder(View itemView, Action<int> listener) : base(itemView)
        {
            LblAddressLine1 = itemView.FindViewById<TextView>(Resource.Id.lblAddressLine1);
            LblAddressLine2 = itemView.FindViewById<TextView>(Resource.Id.lblAddressLine2);

            itemView.Click += (s, e) => listener(AdapterPosition);
        }
    }
}
