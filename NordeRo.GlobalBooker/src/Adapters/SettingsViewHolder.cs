/*
 * Holds the icon, title and detail views of one settings row and reports taps with the row's
 * current adapter position. Card rows use a layout with no detail view, so LblDetail stays null
 * for them and must not be written. All other settings look up all three views.
 */
using System;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Adapters
{
    public class SettingsViewHolder : RecyclerView.ViewHolder
    {
        public ImageView SettingImage { get; }

        public TextView LblTitle { get; }

        public TextView LblDetail { get; }
        
        public SettingsViewHolder(View itemView, SettingType settingType, Action<int> listener) : base(itemView)
        {
            if (settingType == SettingType.Card)
            {
                SettingImage = itemView.FindViewById<ImageView>(Resource.Id.imgSettings);
                LblTitle = itemView.FindViewById<TextView>(Resource.Id.txtTitle);

                // Both kinds of row report taps the same way, reading AdapterPosition at the
                // moment of the click.
                itemView.Click += (s, e) => listener(AdapterPosition);
            }
            else
            {
                SettingImage = itemView.FindViewById<ImageView>(Resource.Id.imgSettings);
                LblTitle = itemView.FindViewById<TextView>(Resource.Id.txtTitle);
                LblDetail = itemView.FindViewById<TextView>(Resource.Id.txtValue);

                itemView.Click += (s, e) => listener(AdapterPosition);
            }
        }
    }
}
