/*
 * Shows one row per entry of a list of setting types, each with a drawn icon, a title and, except
 * for the card row, a detail text. On every bind the adapter asks the callback for the current
 * settings fragment and reads the value to show from it, passing whether these are home settings.
 * Rows therefore reflect the fragment's state at bind time rather than stored values. Each
 * position is its own view type, which lets OnCreateViewHolder pick the card layout or the
 * standard one from the setting at that position. Taps pass the row's setting type to the action
 * callback, and swipe callbacks only redraw rows.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Models;
using static AndroidX.Core.Content.ContextCompat;
using AppStyle = NordeRo.GlobalBooker.CustomControl.AppStyle;
using Fragment = NordeRo.GlobalBooker.Fragments.SettingsFragment;

namespace NordeRo.GlobalBooker.Adapters
{
    public class SettingsListAdapter : RecyclerView.Adapter, ITouchHelperAdapter
    {
        /// <summary>
        /// Row order and count come straight from this list: position n shows _settings[n].
        /// </summary>
        private readonly List<SettingType> _settings;
        private readonly Func<Fragment> _callbackFunc;
        private readonly Action<SettingType> _callbackAction;
        private readonly bool _isHomeSettings;

        // Creating Constructor
        public SettingsListAdapter(List<SettingType> settings, bool isHomeSettings, Func<Fragment> callbackFunc, Action<SettingType> callbackAction)
        {
            _settings = settings;
            _isHomeSettings = isHomeSettings;
            _callbackFunc = callbackFunc;
            _callbackAction = callbackAction;
        }

        // This method update a specific row in listview
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (!(holder is SettingsViewHolder settingsViewHolder)) return;

            SettingType settingType = _settings[position];

            // Fetched on every bind, so the values shown are those the fragment holds now.
            var settingsFragment = _callbackFunc();

            switch (settingType)
            {
                case SettingType.Payment:
                    // Both the description text and the icon are derived from the fragment's
                    // default payment method for home or non-home settings.
                    BookingPaymentMethod? paymentMethod = settingsFragment?.DefaultPaymentMethod(_isHomeSettings);
                    settingsViewHolder.LblDetail.Text = settingsFragment?.PaymentMethodDescription(_isHomeSettings, paymentMethod.Value);

                    if (paymentMethod != null)
                        switch (paymentMethod.Value)
                        {
                            case BookingPaymentMethod.Cash:
                                // Icons are drawn into a 25 by 25 rectangle with the app's fill
                                // and inner fill colours.
                                var paymentSettingsIcon = AppStyle.ImageOfPaymentSettingsCashIcon(new RectF(0, 0, 25, 25), GetColor(Application.Context, Resource.Color.iconFillColor), GetColor(Application.Context, Resource.Color.iconInnerFillColor));
                                settingsViewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.payment);
                                settingsViewHolder.SettingImage.SetImageBitmap(paymentSettingsIcon);
                                break;
                            case BookingPaymentMethod.Account:
                                var paymentSettingAccount = AppStyle.ImageOfPaymentSettingsAccountIcon(new RectF(0, 0, 25, 25), GetColor(Application.Context, Resource.Color.iconFillColor), GetColor(Application.Context, Resource.Color.iconInnerFillColor));
                                settingsViewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.payment);
                                settingsViewHolder.SettingImage.SetImageBitmap(paymentSettingAccount);
                                break;
                            case BookingPaymentMethod.Card:
                                var paymentSettingsCard = AppStyle.ImageOfPaymentSettingsCardIcon(new RectF(0, 0, 25, 25), GetColor(Application.Context, Resource.Color.iconFillColor), GetColor(Application.Context, Resource.Color.iconInnerFillColor));
                                settingsViewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.payment);
                                settingsViewHolder.SettingImage.SetImageBitmap(paymentSettingsCard);
                                break;
                            // Other uses the same cash icon as Cash.
                            case BookingPaymentMethod.Other:
                                var icon = AppStyle.ImageOfPaymentSettingsCashIcon(new RectF(0, 0, 25, 25), GetColor(Application.Context, Resource.Color.iconFillColor), GetColor(Application.Context, Resource.Color.iconInnerFillColor));
                                settingsViewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.payment);
                                settingsViewHolder.SettingImage.SetImageBitmap(icon);
                                break;
                        }

                    break;
                case SettingType.CarType:
                    // The default car type is looked up within the default fleet, so the fleet
                    // must be read first.
                    var fleet = settingsFragment.DefaultFleet(_isHomeSettings);
                    var carType = settingsFragment.DefaultCarType(fleet, _isHomeSettings);

                    var carTypeSettingsIcon = AppStyle.ImageOfCartypeSettingsIcon(new RectF(0, 0, 25, 25), GetColor(Application.Context, Resource.Color.iconFillColor), GetColor(Application.Context, Resource.Color.iconInnerFillColor));
                    settingsViewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.car_type);
                    // A blank or missing car type name shows the any string.
                    settingsViewHolder.LblDetail.Text = string.IsNullOrWhiteSpace(carType?.Name) ? Application.Context.Resources.GetString(Resource.String.any) : carType.Name;
                    settingsViewHolder.SettingImage.SetImageBitmap(carTypeSettingsIcon);
                    break;
                case SettingType.Tip:
                    var tip = settingsFragment.DefaultTip(_isHomeSettings);
                    var tipSettingsIcon = AppStyle.ImageOfTipSettingsIcon(new RectF(0, 0, 25, 25), GetColor(Application.Context, Resource.Color.iconFillColor), GetColor(Application.Context, Resource.Color.iconInnerFillColor));
                    settingsViewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.tip);
                    // A blank or missing tip name shows the none string.
                    settingsViewHolder.LblDetail.Text = string.IsNullOrWhiteSpace(tip?.Name) ? Application.Context.Resources.GetString(Resource.String.none) : tip.Name;
                    settingsViewHolder.SettingImage.SetImageBitmap(tipSettingsIcon);
                    break;
                case SettingType.PreferredDriver:
                    var driverSettingsIcon = AppStyle.ImageOfDriverSettingIcon(new RectF(0, 0, 25, 25), GetColor(Application.Context, Resource.Color.iconFillColor), GetColor(Application.Context, Resource.Color.iconInnerFillColor));
                    settingsViewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.driver);
                    settingsViewHolder.LblDetail.Text = settingsFragment?.PreferredDriver(_isHomeSettings);
                    settingsViewHolder.SettingImage.SetImageBitmap(driverSettingsIcon);
                    break;
                case SettingType.Account:
                    var accounSettingsIcon = AppStyle.ImageOfPaymentSettingsAccountIcon(new RectF(0, 0, 25, 25), GetColor(Application.Context, Resource.Color.iconFillColor), GetColor(Application.Context, Resource.Color.iconInnerFillColor));
                    settingsViewHolder.LblTitle.Text = Application.Context.Resources.GetString(Resource.String.account);
                    settingsViewHolder.LblDetail.Text = settingsFragment?.AccountDetails(_isHomeSettings);
                    settingsViewHolder.SettingImage.SetImageBitmap(accounSettingsIcon);
                    break;
                case SettingType.Card:
                    var cardSettingsIcon = AppStyle.ImageOfPaymentSettingsCardIcon(new RectF(0, 0, 25, 25), GetColor(Application.Context, Resource.Color.iconFillColor), GetColor(Application.Context, Resource.Color.iconInnerFillColor));
                    // Card rows have no detail label; only the title comes from the fragment.
                    settingsViewHolder.LblTitle.Text = settingsFragment?.CardTitle(_isHomeSettings);
                    settingsViewHolder.SettingImage.SetImageBitmap(cardSettingsIcon);
                    break;
            }
        }

        // Creating view for row defined
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // viewType is the position (see GetItemViewType), so this is the setting shown in that
            // row.
            var settingsType = _settings[viewType];
            if (settingsType == SettingType.Card)
            {
                var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.CardSettingsItemLayout, parent, false);
                var viewHolder = new SettingsViewHolder(itemView, settingsType, OnClick);
                return viewHolder;
            }
            else
            {
                var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.SettingsItemLayout, parent, false);
                var viewHolder = new SettingsViewHolder(itemView, settingsType, OnClick);
                return viewHolder;
            }
        }

        // Returning count of rows in our data source
        public override int ItemCount => _settings.Count;

        // Overriding ItemViewType in recyclerview
        public override int GetItemViewType(int position)
        {
            // Each row gets its own type, so a holder is built, and its layout chosen, for one
            // setting position only.
            return position;
        }

        private void OnClick(int position)
        {
            // The position is the holder's adapter position at click time.
            SettingType settingData = _settings[position];
            _callbackAction?.Invoke(settingData);
        }

        #region ItemTouchHelperAdapter Implementation
        public void OnItemDismiss(int position)
        {
            // Swipes only redraw; the settings list is never changed here.
            NotifyItemChanged(position);
        }

        public void OnItemUndo(int position)
        {
            NotifyItemChanged(position);
        }

        public void UndoItems()
        {
            NotifyDataSetChanged();
        }
        #endregion
    }
}
