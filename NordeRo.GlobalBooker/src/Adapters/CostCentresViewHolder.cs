/*
 * Looks up the views for one of three cost-centre row kinds, chosen by the item it is built with.
 * Properties that belong to the other kinds stay null, so callers must only use the ones that
 * match the row.
 */
using System;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Adapters
{
    public class CostCentresViewHolder : RecyclerView.ViewHolder
    {
        public EditText LblFreeFormCostCentre { get; }
        public CheckBox ChkCostCentre { get; }
        public TextView LblHeader { get; }
        public TextView LblCostCentre { get; }

        public CostCentresViewHolder(View itemView, NameIdentifierPair item, Action<int> listener) : base(itemView)
        {
            // Headers are built with a null item, so only the header label is looked up.
            if(item == null) //header cells
            {
                LblHeader = itemView.FindViewById<TextView>(Resource.Id.lblHeader);
            }
            else if(string.IsNullOrWhiteSpace(item.Identifier))// free form cost centre cell
            {
                LblFreeFormCostCentre = itemView.FindViewById<EditText>(Resource.Id.txtFreeFormCostCentre);
                ChkCostCentre = itemView.FindViewById<CheckBox>(Resource.Id.chkCostCentre);
            }
            else //standard cost centre cell
            {
                LblCostCentre = itemView.FindViewById<TextView>(Resource.Id.lblCostCentre);
                ChkCostCentre = itemView.FindViewById<CheckBox>(Resource.Id.chkCostCentre);
                // Only standard rows report clicks, passing the position the row holds when it is
                // tapped.
                itemView.Click += (s, e) => listener(AdapterPosition);
            }
        }
    }
}
