/*
 * Holds the title and value text views of one account detail row, gives the value a required hint
 * and hint colour from string resources, and reports taps on the row by adapter position.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Adapters
{
    public class AccountDetailViewHolder : RecyclerView.ViewHolder
    {
        public TextView LblTitle { get; }
        public TextView LblDetail { get; }

        public AccountDetailViewHolder(View itemView, AccountItemType itemType, Action<int> listener) : base(itemView)
        {
            LblTitle = itemView.FindViewById<TextView>(Resource.Id.txtTitle);
            LblDetail = itemView.FindViewById<TextView>(Resource.Id.txtValue);

            // Color.ParseColor throws if the colour resource string is not a valid colour, so a
            // bad value fails when the holder is built.
            LblDetail.Hint = Application.Context.Resources.GetString(Resource.String.required);
            LblDetail.SetHintTextColor(Color.ParseColor(Application.Context.Resources.GetString(Resource.String.requiredTextColor)));

            ItemView.Click += (sender, args) => listener(AdapterPosition);
        }
    }
}
