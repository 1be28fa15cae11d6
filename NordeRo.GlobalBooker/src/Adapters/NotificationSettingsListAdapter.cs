/*
 * Renders the notification settings screen from an ordered list of NotificationSettingsType
 * values: header entries become section titles and all other entries become labelled checkboxes.
 * GetItemViewType returns the position, so OnCreateViewHolder gets that position back as viewType.
 * It uses the entry at that index to choose the header or checkbox layout and to tell the holder
 * which views to look up. OnBindViewHolder sets the text and, for checkbox rows, asks the
 * SettingsFragment returned by the callback function whether that type is enabled. Taps arrive
 * from the holder as positions and leave through OnClick as the tapped setting type.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Views;
using Android.Widget;

using AndroidX.RecyclerView.Widget;

using NordeRo.GlobalBooker.Fragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Adapters
{
    public class NotificationSettingsListAdapter : RecyclerView.Adapter, ITouchHelperAdapter
    {
        /// <summary>
        /// The list is held by reference and indexed by position. ItemCount, view types and click
        /// lookup all read it, so its order sets both the screen layout and which type a tap
        /// reports.
        /// </summary>
        private readonly List<NotificationSettingsType> _settings;
        /// <summary>
        /// Called on every bind instead of being cached, so each bind reads whatever fragment the
        /// caller returns at that moment.
        /// </summary>
        private readonly Func<SettingsFragment> _callbackFunc;
        private readonly Action<NotificationSettingsType> _callbackAction;

        public NotificationSettingsListAdapter(List<NotificationSettingsType> settings, Func<SettingsFragment> callbackFunc, Action<NotificationSettingsType> callbackAction)
        {
            _settings = settings;
            _callbackFunc = callbackFunc;
            _callbackAction = callbackAction;
        }

        #region implemented abstract members of RecyclerView.Adapter

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if(!(holder is NotificationSettingsViewHolder settingsViewHolder))
            {
                return;
            }

            NotificationSettingsType notificationSettingsType = _settings[position];
            // The fragment is fetched for header rows too, although they do not use it.
            var settingsFragment = _callbackFunc();

            // Header cases set only LblHeader, because header holders leave LblTitle and
            // ChkSettings null. Checkbox cases set only the title and checkbox, because their
            // LblHeader is null. A type not listed here leaves the row's views as they were.
            switch (notificationSettingsType)
            {
                case NotificationSettingsType.OnApproachHeader:
                    settingsViewHolder.LblHeader.Text = Android.App.Application.Context.Resources.GetString(Resource.String.on_approach_notifications);
                    break;
                case NotificationSettingsType.EmailOnApproach:
                    settingsViewHolder.LblTitle.Text = Android.App.Application.Context.Resources.GetString(Resource.String.email_on_approach);
                    settingsViewHolder.ChkSettings.Checked = settingsFragment.IsNotificationEnabled(notificationSettingsType);
                    break;
                case NotificationSettingsType.MessageOnApproach:
                    settingsViewHolder.LblTitle.Text = Android.App.Application.Context.Resources.GetString(Resource.String.sms_on_approach);
                    settingsViewHolder.ChkSettings.Checked = settingsFragment.IsNotificationEnabled(notificationSettingsType);
                    break;
                case NotificationSettingsType.SoundNotificationHeader:
                    settingsViewHolder.LblHeader.Text = Android.App.Application.Context.Resources.GetString(Resource.String.sound_notifications);
                    break;
                case NotificationSettingsType.BookingAccept:
                    settingsViewHolder.LblTitle.Text = Android.App.Application.Context.Resources.GetString(Resource.String.booking_accept);
                    settingsViewHolder.ChkSettings.Checked = settingsFragment.IsNotificationEnabled(notificationSettingsType);
                    break;
                case NotificationSettingsType.CarOnApproach:
                    settingsViewHolder.LblTitle.Text = Android.App.Application.Context.Resources.GetString(Resource.String.car_on_approach);
                    settingsViewHolder.ChkSettings.Checked = settingsFragment.IsNotificationEnabled(notificationSettingsType);
                    break;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // viewType holds a position here. For example, with the list [OnApproachHeader,
            // EmailOnApproach], viewType 1 gives EmailOnApproach and the checkbox layout.
            NotificationSettingsType notificationSettingsType = _settings[viewType];

            switch (notificationSettingsType)
            {
                // Both header types share one layout; every other type falls through to the
                // checkbox layout below.
                case NotificationSettingsType.OnApproachHeader:
                case NotificationSettingsType.SoundNotificationHeader:

                    View headerItemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.HeaderItemLayout, parent, false);
                    NotificationSettingsViewHolder headerViewHolder = new NotificationSettingsViewHolder(headerItemView, notificationSettingsType, OnClick);

                    return headerViewHolder;
            }


            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.NotificationItemLayout, parent, false);
            NotificationSettingsViewHolder viewHolder = new NotificationSettingsViewHolder(itemView, notificationSettingsType, OnClick);

            return viewHolder;
        }

        /// <summary>
        /// Count is read directly, so the list must not be null.
        /// </summary>
        public override int ItemCount => _settings.Count;

        #endregion

        public override int GetItemViewType(int position)
        {
            return position;
        }

        private void OnClick(int position)
        {
            // AdapterPosition is -1 when the tapped holder is no longer tied to a row, so the tap
            // is dropped instead of indexing the list with -1.
            if (position < 0)
            {
                return;
            }

            NotificationSettingsType notificationSettingsType = _settings[position];

            _callbackAction?.Invoke(notificationSettingsType);
        }
        #region implemented abstract members of ITouchHelperAdapter

        /// <summary>
        /// Redraws the row, which re-reads its checkbox state from the fragment; the list is not
        /// changed.
        /// </summary>
        public void OnItemDismiss(int position)
        {
            NotifyItemChanged(position);
        }

        public void OnItemUndo(int position)
        {
            NotifyItemChanged(position);
        }

        /// <summary>
        /// Rebinds every row, so all checkboxes show the fragment's current state.
        /// </summary>
        public void UndoItems()
        {
            NotifyDataSetChanged();
        }

        #endregion
    }
}
