/*
 * Looks up the child views a remark row needs and chooses them by the remark it is built for: the
 * header label when there is no remark, the edit field and checkbox for a blank Identifier, or the
 * label and checkbox otherwise. Any view not looked up stays null.
 */
using System;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Adapters
{
    public class RemarksViewHolder : RecyclerView.ViewHolder
    {
        public EditText LblFreeFormRemark { get; }
        public CheckBox ChkRemark { get; }

        public TextView LblHeader { get; }

        public TextView LblRemark { get; }

        public RemarksViewHolder(View itemView, NameIdentifierPair item, Action<int> listener) : base(itemView)
        {
            if (item == null)
            {
                LblHeader = itemView.FindViewById<TextView>(Resource.Id.lblHeader);
            }
            else if (string.IsNullOrWhiteSpace(item.Identifier))
            {
                LblFreeFormRemark = itemView.FindViewById<EditText>(Resource.Id.txtFreeFormRemarks);
                ChkRemark = itemView.FindViewById<CheckBox>(Resource.Id.chkRemark);
            }
            else
            {
                LblRemark = itemView.FindViewById<TextView>(Resource.Id.lblRemark);
                ChkRemark = itemView.FindViewById<CheckBox>(Resource.Id.chkRemark);
                // Only standard rows forward clicks, and they pass the holder's current adapter
                // position to the listener.
                itemView.Click += (s, e) => listener(AdapterPosition);
            }
        }
    }

}
