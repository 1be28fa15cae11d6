/*
 * Holds the views of one recent-location row. Position 0 is the header and only looks up its
 * label. Every other row looks up two address lines and reports clicks with its adapter position.
 */
using System;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace NordeRo.GlobalBooker.Adapters
{
    public class RecentLocationViewHolder: RecyclerView.ViewHolder
    {
        public TextView LblHeader { get; }

        public TextView LblAddressLine1 { get; }

        public TextView LblAddressLine2 { get; }

        public RecentLocationViewHolder(View itemView, int viewType, Action<int> listener) : base(itemView)
        {
            if (viewType == 0)
                LblHeader = itemView.FindViewById<TextView>(Resource.Id.lblHeader);
            else
            {
                LblAddressLine1 = itemView.FindViewById<TextView>(Resource.Id.lblAddressLine1);
                LblAddressLine2 = itemView.FindViewById<TextView>(Resource.Id.lblAddressLine2);

                // AdapterPosition is read at click time, so the reported position is the row's
                // current one.
                itemView.Click += (s, e) => listener(AdapterPosition);
            }
        }
    }
}
