/*
 * Finds the title and then either the checkbox (for Boolean fields) or the details label (for
 * other types), matching the layout the adapter inflated for that type; the view not used stays
 * null. Every row reports taps as its adapter position at the time of the tap.
 */
using System;

using Android.Views;
using Android.Widget;

using AndroidX.RecyclerView.Widget;

using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Adapters
{
    public class PlaceDetailsViewHolder : RecyclerView.ViewHolder
    {
        public TextView LblTitle { get; } = null;

        public TextView LblDetails { get; } = null;

        public CheckBox ChkValue { get; } = null;

        #region Constructors

        public PlaceDetailsViewHolder(View itemView, PlaceTagDataType dataType, Action<int> listener)
            : base(itemView)
        {
            if(dataType == PlaceTagDataType.Boolean)
            {
                LblTitle = itemView.FindViewById<TextView>(Resource.Id.lblTitle);
                ChkValue = itemView.FindViewById<CheckBox>(Resource.Id.chkValue);
            }
            else
            {
                LblTitle = itemView.FindViewById<TextView>(Resource.Id.lblTitle);
                LblDetails = itemView.FindViewById<TextView>(Resource.Id.lblDetails);
            }

            itemView.Click += (s, e) => listener(base.AdapterPosition);
        }

        #endregion
    }
}
