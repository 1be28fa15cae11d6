/*
 * Holds the title, subtitle and checkbox views for one contact row, and sends clicks on the row
 * back to the adapter with the row's current position and its checkbox.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Adapters
{
    public class ContactsViewHolder : RecyclerView.ViewHolder
    {
        public TextView LblTitle { get; }

        public TextView LblSubTitle { get; }

        public CheckBox ChkRemark { get; }

        public ContactsViewHolder(View itemView, Contact item, Action<int, CheckBox> listener) : base(itemView)
        {
            LblTitle = itemView.FindViewById<TextView>(Resource.Id.lblTitle);
            LblSubTitle = itemView.FindViewById<TextView>(Resource.Id.lblSubTitle);
            ChkRemark = itemView.FindViewById<CheckBox>(Resource.Id.chkRemark);

            // Only sets the box when the contact is selected. Unselected contacts keep the
            // layout's default state.
            if(item.IsSelected)
                ChkRemark.Checked = true;

            // AdapterPosition is read when the click happens, not when the holder is built, so it
            // follows the row's current place in the list.
            itemView.Click += (s, e) => listener(AdapterPosition, ChkRemark);
        }
    }
}
