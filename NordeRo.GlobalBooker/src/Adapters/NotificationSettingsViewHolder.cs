/*
 * Looks up only the views that the row's setting type uses: the header label for the two header
 * types, and the title plus checkbox for every other type. The views not looked up stay null. Only
 * non-header rows get a click handler, so taps on headers never reach the adapter.
 */
using System;

using Android.Views;
using Android.Widget;

using AndroidX.RecyclerView.Widget;

using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Adapters
{
    public class NotificationSettingsViewHolder : RecyclerView.ViewHolder
    {
        public TextView LblHeader { get; } = null;

        public TextView LblTitle { get; } = null;

        public CheckBox ChkSettings { get; } = null;

        #region Constructors

        public NotificationSettingsViewHolder(View itemView, NotificationSettingsType settingType, Action<int> listener)
            : base(itemView)
        {
            switch (settingType)
            {
                case NotificationSettingsType.OnApproachHeader:
                case NotificationSettingsType.SoundNotificationHeader:
                    LblHeader = itemView.FindViewById<TextView>(Resource.Id.lblHeader);
                    break;
                default:
                    LblTitle = itemView.FindViewById<TextView>(Resource.Id.lblTitle);
                    ChkSettings = itemView.FindViewById<CheckBox>(Resource.Id.chkSettings);
                    // The handler reads the adapter position when the tap happens, not when the
                    // holder is created, so it stays correct after rows shift.
                    itemView.Click += (s, e) => listener(base.AdapterPosition);
                    break;

            }
        }

        #endregion
    }
}
