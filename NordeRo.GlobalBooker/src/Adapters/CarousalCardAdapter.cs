/*
 * Builds the booking-options carousel: each BookingFeature in the list becomes one card, and how
 * the card looks depends on the current booking held by the HomeFragment the callback returns.
 * OnCreateViewHolder picks a layout for each feature. OnBindViewHolder sizes the card and shows
 * either a default pane (icon and description) or a modified pane (header and detail) that
 * reflects a chosen value. The fare-estimate card's holder and feature are remembered during
 * binding, so UpdateEstimate and ResetEstimate can later redraw that card directly without a
 * rebind. Card taps come back through OnClick, which calls the matching HomeFragment handler.
 */
using Android.App;
using Android.Views;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.CustomControl;
using NordeRo.GlobalBooker.Fragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.ResponseData;
using System;
using System.Collections.Generic;

namespace NordeRo.GlobalBooker.Adapters
{
    public class CarousalCardAdapter : RecyclerView.Adapter, ITouchHelperAdapter
    {

        /// <summary>
        /// Indexed directly by position and by view type; the adapter itself never adds entries to
        /// this list or removes them.
        /// </summary>
        public readonly List<BookingFeature> BookingFeatures;
        /// <summary>
        /// Invoked on every bind, estimate update and click, so each call works with whatever
        /// fragment the callback returns at that moment; the result may be null, and most uses go
        /// through ?.
        /// </summary>
        private readonly Func<HomeFragment> _callbackFunc;
        /// <summary>
        /// Screen width in pixels, read once when the adapter is created; UpdateLayoutParams
        /// divides it to size each card.
        /// </summary>
        private readonly int _screenWidth = Application.Context.Resources.DisplayMetrics.WidthPixels;
        /// <summary>
        /// Set only when the FareEstimate card is bound; until then UpdateEstimate and
        /// ResetEstimate return without doing anything.
        /// </summary>
        private CarousalViewHolder _estimateViewHolder;
        /// <summary>
        /// Kept with the estimate holder so the card's label can fall back to this feature's
        /// description when no fleet price quote applies.
        /// </summary>
        private BookingFeature _estimateBookingFeature;

        public CarousalCardAdapter(List<BookingFeature> bookingFeatures, Func<HomeFragment> callbackFunc)
        {
            BookingFeatures = bookingFeatures;
            _callbackFunc = callbackFunc;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Returning early on an empty list also keeps UpdateLayoutParams from dividing by a
            // feature count of zero.
            if(BookingFeatures == null || BookingFeatures.Count <= 0) return;

            var viewHolder = holder as CarousalViewHolder;
            UpdateLayoutParams(viewHolder.ParentView);

            var feature = BookingFeatures[position];
            // A recycled holder may still show the modified pane from an earlier bind, so every
            // non-estimate card starts from the default pane. Each case below switches to the
            // modified pane only when a value is set; FareEstimate sets its own panes inside its
            // case.
            if (feature.BookingFeatureType != BookingFeatureType.FareEstimate)
            {
                viewHolder.DefaultView.Visibility = ViewStates.Visible;
                viewHolder.ModifiedView.Visibility = ViewStates.Gone;
            }

            var homeFragment = _callbackFunc();
            var fleetDetails = homeFragment?.BookingFleet();
            switch (feature.BookingFeatureType)
            {
                case BookingFeatureType.FareEstimate:
                    // Remembered so that later estimate results can redraw this card; because each
                    // position has its own view type, this holder is only ever bound to the
                    // estimate feature.
                    _estimateViewHolder = viewHolder;
                    _estimateBookingFeature = feature;

                    // If the fragment already has an estimate, UpdateEstimate shows it at once
                    // with isRequesting false, and the method returns before any default content
                    // is drawn.
                    if (homeFragment?.Estimate != null)
                    {
                        viewHolder.DefaultView.Visibility = ViewStates.Gone;
                        viewHolder.ModifiedView.Visibility = ViewStates.Visible;
                        UpdateEstimate(homeFragment?.Estimate, false);
                        return;
                    }

                    viewHolder.DefaultView.Visibility = ViewStates.Visible;
                    viewHolder.ModifiedView.Visibility = ViewStates.Gone;

                    var bitmap = AppStyle.ImageOfEstimateFareCarouselCanvas(new Android.Graphics.RectF(0, 0, 25, 25), ContextCompat.GetColor(Application.Context, Resource.Color.carousalHighlightColor));
                    viewHolder.CarousalImage.SetImageBitmap(bitmap);
                    // The label is the quote string when the booking fleet has price quotes
                    // enabled, and the feature description otherwise, including when there is no
                    // fleet.
                    viewHolder.LblCarousal.Text = fleetDetails != null ? fleetDetails.PriceQuoteEnabled ? Application.Context.Resources.GetString(Resource.String.quote) : feature.Description : feature.Description;
                    break;

                case BookingFeatureType.Tips:
                    // If the tips carousel was just used, the current booking's tip decides;
                    // otherwise the fragment's default tip does. A missing tip and an amount of 0
                    // both count as no tip and keep the default icon.
                    var showDefaultTip = homeFragment?.TipsCarouselSelected == true
                        ? (homeFragment?.CurBooking?.Tip == null || homeFragment?.CurBooking?.Tip?.Amount == 0)
                        : (homeFragment?.DefaultTip == null || homeFragment?.DefaultTip?.Amount == 0);
                    if (showDefaultTip)
                    {
                        var drawable = AppStyle.ImageOfFastTrackFeeCarouselCanvas(new Android.Graphics.RectF(0, 0, 25, 25), ContextCompat.GetColor(Application.Context, Resource.Color.carousalHighlightColor));

                        viewHolder.LblCarousal.Text = feature.Description;
                        viewHolder.CarousalImage.SetImageBitmap(drawable);
                    }
                    else
                    {
                        viewHolder.DefaultView.Visibility = ViewStates.Gone;
                        viewHolder.ModifiedView.Visibility = ViewStates.Visible;

                        viewHolder.ModifiedView.SetBackgroundColor(Android.Graphics.Color.ParseColor(Application.Context.Resources.GetString(Resource.String.carousalHighlightColor)));

                        viewHolder.LblHeader.Text = feature.Description;
                        viewHolder.LblHeader.SetTextColor(Android.Graphics.Color.ParseColor(Application.Context.Resources.GetString(Resource.String.carousalNormalColor)));

                        // The detail text comes from the current booking's tip name in both
                        // selection modes.
                        viewHolder.LblDetail.Text = homeFragment?.CurBooking?.Tip?.Name;
                        viewHolder.LblDetail.SetTextColor(Android.Graphics.Color.ParseColor(Application.Context.Resources.GetString(Resource.String.carousalNormalColor)));

                        viewHolder.ModifiedView.Invalidate();
                    }
                    // Clears the flag after each bind, so later binds go by the default tip unless
                    // the flag is set again first.
                    homeFragment.TipsCarouselSelected = false;
                    break;

                case BookingFeatureType.CarType:
                    // Only an explicit true keeps the default card; a null fragment leads to the
                    // modified pane with no alias text.
                    if (homeFragment?.IsDefaultCarType == true)
                    {
                        var drawable2 = AppStyle.ImageOfCarTypeCarouselCanvas(new Android.Graphics.RectF(0, 0, 25, 25), ContextCompat.GetColor(Application.Context, Resource.Color.carousalHighlightColor));

                        viewHolder.LblCarousal.Text = feature.Description;
                        viewHolder.CarousalImage.SetImageBitmap(drawable2);
                    }
                    else
                    {
                        viewHolder.DefaultView.Visibility = ViewStates.Gone;
                        viewHolder.ModifiedView.Visibility = ViewStates.Visible;

                        viewHolder.ModifiedView.SetBackgroundColor(Android.Graphics.Color.ParseColor(Application.Context.Resources.GetString(Resource.String.carousalHighlightColor)));

                        viewHolder.LblHeader.Text = feature.Description;
                        viewHolder.LblHeader.SetTextColor(Android.Graphics.Color.ParseColor(Application.Context.Resources.GetString(Resource.String.carousalNormalColor)));

                        viewHolder.LblDetail.Text = homeFragment?.CarTypeAlias();
                        viewHolder.LblDetail.SetTextColor(Android.Graphics.Color.ParseColor(Application.Context.Resources.GetString(Resource.String.carousalNormalColor)));
                    }
                    break;

                case BookingFeatureType.Remarks:
                    // A missing or blank remark keeps the default card; these null checks are what
                    // let the else branch dereference the remark without ?.
                    if (string.IsNullOrWhiteSpace(homeFragment?.CurBooking?.Pickup?.Remark?.Name))
                    {
                        var drawable3 = AppStyle.ImageOfRemarksCarouselCanvas(new Android.Graphics.RectF(0, 0, 25, 25), ContextCompat.GetColor(Application.Context, Resource.Color.carousalHighlightColor));

                        viewHolder.LblCarousal.Text = feature.Description;
                        viewHolder.CarousalImage.SetImageBitmap(drawable3);
                    }
                    else
                    {
                        viewHolder.DefaultView.Visibility = ViewStates.Gone;
                        viewHolder.ModifiedView.Visibility = ViewStates.Visible;

                        viewHolder.ModifiedView.SetBackgroundColor(Android.Graphics.Color.ParseColor(Application.Context.Resources.GetString(Resource.String.carousalHighlightColor)));

                        viewHolder.LblHeader.Text = feature.Description;
                        viewHolder.LblHeader.SetTextColor(Android.Graphics.Color.ParseColor(Application.Context.Resources.GetString(Resource.String.carousalNormalColor)));

                        // Long remarks are cut to their first 40 characters, so a 55-character
                        // remark shows characters 0 to 39; shorter remarks appear whole.
                        viewHolder.LblDetail.Text = (homeFragment.CurBooking.Pickup.Remark.Name.Length) > 40 ? (homeFragment.CurBooking.Pickup.Remark.Name).Substring(0, 40) : (homeFragment.CurBooking.Pickup.Remark.Name);
                        viewHolder.LblDetail.SetTextColor(Android.Graphics.Color.ParseColor(Application.Context.Resources.GetString(Resource.String.carousalNormalColor)));
                    }
                    break;

                case BookingFeatureType.PaymentMethod:
                    // Only Cash keeps the default card; every other method, including None and a
                    // missing booking, shows the payment header with the method name below it.
                    if (homeFragment?.CurBooking?.PaymentMethod == BookingPaymentMethod.Cash)
                    {
                        var drawable4 = AppStyle.ImageOfPaymentTypeCash(new Android.Graphics.RectF(0, 0, 25, 25), ContextCompat.GetColor(Application.Context, Resource.Color.carousalHighlightColor));
                        viewHolder.LblCarousal.Text = feature.Description;
                        viewHolder.CarousalImage.SetImageBitmap(drawable4);
                    }
                    else
                    {
                        viewHolder.DefaultView.Visibility = ViewStates.Gone;
                        viewHolder.ModifiedView.Visibility = ViewStates.Visible;

                        viewHolder.ModifiedView.SetBackgroundColor(Android.Graphics.Color.ParseColor(Application.Context.Resources.GetString(Resource.String.carousalHighlightColor)));

                        viewHolder.LblHeader.Text = Application.Context.Resources.GetString(Resource.String.payment);
                        viewHolder.LblHeader.SetTextColor(Android.Graphics.Color.ParseColor(Application.Context.Resources.GetString(Resource.String.carousalNormalColor)));

                        string paymentString = string.Empty;
                        // None and a null method match no label and leave the detail empty.
                        switch (homeFragment?.CurBooking?.PaymentMethod)
                        {
                            case BookingPaymentMethod.None:
                                break;
                            case BookingPaymentMethod.Cash:
                                paymentString = Application.Context.Resources.GetString(Resource.String.cash);
                                break;
                            case BookingPaymentMethod.Account:
                                paymentString = Application.Context.Resources.GetString(Resource.String.account);
                                break;
                            case BookingPaymentMethod.Card:
                                paymentString = Application.Context.Resources.GetString(Resource.String.card);
                                break;
                            case BookingPaymentMethod.Other:
                                paymentString = Application.Context.Resources.GetString(Resource.String.other);
                                break;
                        }
                        viewHolder.LblDetail.Text = paymentString;
                        viewHolder.LblDetail.SetTextColor(Android.Graphics.Color.ParseColor(Application.Context.Resources.GetString(Resource.String.carousalNormalColor)));
                    }
                    break;

                case BookingFeatureType.Bid:
                    // Bid has no selected state, so it always shows the default pane set up above.
                    var bitmap0 = AppStyle.ImageOfBidCarouselCanvas(new Android.Graphics.RectF(0, 0, 25, 25), ContextCompat.GetColor(Application.Context, Resource.Color.carousalHighlightColor));

                    viewHolder.LblCarousal.Text = feature.Description;
                    viewHolder.CarousalImage.SetImageBitmap(bitmap0);
                    break;

                case BookingFeatureType.PreferredService:
                    // The default pane shows only when IsPreferredService is explicitly false; a
                    // null booking does not compare as false and gets the modified pane with the
                    // using text.
                    if (homeFragment.CurBooking?.IsPreferredService == false)
                    {
                        var bitmap1 = AppStyle.ImageOfPreferredService(new Android.Graphics.RectF(0, 0, 25, 25), ContextCompat.GetColor(Application.Context, Resource.Color.carousalHighlightColor));

                        viewHolder.LblCarousal.Text = feature.Description;
                        viewHolder.CarousalImage.SetImageBitmap(bitmap1);
                    }
                    else
                    {
                        viewHolder.DefaultView.Visibility = ViewStates.Gone;
                        viewHolder.ModifiedView.Visibility = ViewStates.Visible;

                        viewHolder.LblHeader.Text = feature.Description;
                        viewHolder.ModifiedView.SetBackgroundColor(Android.Graphics.Color.ParseColor(Application.Context.Resources.GetString(Resource.String.carousalHighlightColor)));
                        viewHolder.LblHeader.SetTextColor(Android.Graphics.Color.ParseColor(Application.Context.Resources.GetString(Resource.String.carousalNormalColor)));

                        viewHolder.LblDetail.Text = Application.Context.Resources.GetString(Resource.String.@using);
                        viewHolder.LblDetail.SetTextColor(Android.Graphics.Color.ParseColor(Application.Context.Resources.GetString(Resource.String.carousalNormalColor)));
                    }
                    break;

                case BookingFeatureType.PromoCode:
                    // A blank or missing promo code keeps the default card; otherwise the code
                    // itself becomes the detail text.
                    if (string.IsNullOrWhiteSpace(homeFragment.CurBooking?.PromoCode))
                    {
                        var bitmap2 = AppStyle.ImageOfPromocodeCarousel(new Android.Graphics.RectF(0, 0, 25, 25), ContextCompat.GetColor(Application.Context, Resource.Color.carousalHighlightColor));

                        viewHolder.LblCarousal.Text = feature.Description;
                        viewHolder.CarousalImage.SetImageBitmap(bitmap2);
                    }
                    else
                    {
                        viewHolder.DefaultView.Visibility = ViewStates.Gone;
                        viewHolder.ModifiedView.Visibility = ViewStates.Visible;

                        viewHolder.LblHeader.Text = feature.Description;
                        viewHolder.ModifiedView.SetBackgroundColor(Android.Graphics.Color.ParseColor(Application.Context.Resources.GetString(Resource.String.carousalHighlightColor)));
                        viewHolder.LblHeader.SetTextColor(Android.Graphics.Color.ParseColor(Application.Context.Resources.GetString(Resource.String.carousalNormalColor)));

                        viewHolder.LblDetail.Text = homeFragment.CurBooking?.PromoCode;
                        viewHolder.LblDetail.SetTextColor(Android.Graphics.Color.ParseColor(Application.Context.Resources.GetString(Resource.String.carousalNormalColor)));
                    }
                    break;
            }
        }

        /// <summary>
        /// Redraws the remembered estimate card in one of three states. While a request is running
        /// it shows the default pane with a progress bar in place of the icon; with a positive
        /// total it shows the amount in the modified pane; otherwise it returns to the plain
        /// default pane.
        /// </summary>
        public void UpdateEstimate(ServiceEstimateResponseData estimate, bool isRequesting)
        {
            if (_estimateViewHolder == null) return;

            var homeFragment = _callbackFunc();
            var fleetDetails = homeFragment?.BookingFleet();

            if (isRequesting)
            {
                _estimateViewHolder.DefaultView.Visibility = ViewStates.Visible;
                _estimateViewHolder.ModifiedView.Visibility = ViewStates.Gone;

                var bitmap = AppStyle.ImageOfEstimateFareCarouselCanvas(new Android.Graphics.RectF(0, 0, 25, 25), ContextCompat.GetColor(Application.Context, Resource.Color.carousalHighlightColor));
                _estimateViewHolder.CarousalImage.SetImageBitmap(bitmap);
                _estimateViewHolder.LblCarousal.Text = fleetDetails != null ? fleetDetails.PriceQuoteEnabled ? Application.Context.Resources.GetString(Resource.String.quote) : _estimateBookingFeature?.Description : _estimateBookingFeature?.Description;

                // The icon and the spinner swap places here, and they swap back in the no-total
                // branch and in ResetEstimate.
                _estimateViewHolder.CarousalImage.Visibility = ViewStates.Gone;
                _estimateViewHolder.EstimateProgressBar.Visibility = ViewStates.Visible;
            }
            else
            {

                double incTolls = 0;                                
                double excTolls = 0;

                // Each toll variant is rounded to a whole number with banker's rounding, and only
                // positive values count, so a null or negative value stays 0.
                if (estimate?.IncTolls > 0)
                    incTolls = Math.Round((double)estimate?.IncTolls, MidpointRounding.ToEven);


                if (estimate?.ExcTolls > 0)
                    excTolls = Math.Round((double)estimate?.ExcTolls, MidpointRounding.ToEven);

                // The larger of the two is shown. For example, IncTolls 12.5 rounds to 12 and
                // ExcTolls 13.5 rounds to 14, so the total is 14 and the header reads as the
                // currency symbol, a space and 14.
                var estimateTotal = (long)Math.Max(incTolls, excTolls);

                // A total of 0 means there is no usable estimate, so the card falls back to its
                // default look instead of showing a zero price.
                if (estimateTotal > 0)
                {
                    _estimateViewHolder.DefaultView.Visibility = ViewStates.Gone;
                    _estimateViewHolder.ModifiedView.Visibility = ViewStates.Visible;

                    _estimateViewHolder.LblHeader.Text = $"{estimate?.CurrencySymbol} {estimateTotal}";
                    _estimateViewHolder.LblDetail.Text = fleetDetails != null ? fleetDetails.PriceQuoteEnabled ? Application.Context.Resources.GetString(Resource.String.quote) : _estimateBookingFeature?.Description : _estimateBookingFeature?.Description;
                }
                else
                {
                    _estimateViewHolder.DefaultView.Visibility = ViewStates.Visible;
                    _estimateViewHolder.ModifiedView.Visibility = ViewStates.Gone;

                    var bitmap = AppStyle.ImageOfEstimateFareCarouselCanvas(new Android.Graphics.RectF(0, 0, 25, 25), ContextCompat.GetColor(Application.Context, Resource.Color.carousalHighlightColor));
                    _estimateViewHolder.CarousalImage.SetImageBitmap(bitmap);
                    _estimateViewHolder.LblCarousal.Text = fleetDetails != null ? fleetDetails.PriceQuoteEnabled ? Application.Context.Resources.GetString(Resource.String.quote) : _estimateBookingFeature?.Description : _estimateBookingFeature?.Description;

                    _estimateViewHolder.CarousalImage.Visibility = ViewStates.Visible;
                    _estimateViewHolder.EstimateProgressBar.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Returns the estimate card to its default look, with the icon visible and the spinner
        /// hidden, whatever state UpdateEstimate left it in; does nothing before the estimate card
        /// has been bound.
        /// </summary>
        public void ResetEstimate()
        {
            if (_estimateViewHolder == null) return;

            var homeFragment = _callbackFunc();
            var fleetDetails = homeFragment?.BookingFleet();

            _estimateViewHolder.DefaultView.Visibility = ViewStates.Visible;
            _estimateViewHolder.ModifiedView.Visibility = ViewStates.Gone;

            var bitmap = AppStyle.ImageOfEstimateFareCarouselCanvas(new Android.Graphics.RectF(0, 0, 25, 25), ContextCompat.GetColor(Application.Context, Resource.Color.carousalHighlightColor));
            _estimateViewHolder.CarousalImage.SetImageBitmap(bitmap);
            _estimateViewHolder.LblCarousal.Text = fleetDetails != null ? fleetDetails.PriceQuoteEnabled ? Application.Context.Resources.GetString(Resource.String.quote) : _estimateBookingFeature?.Description : _estimateBookingFeature?.Description;

            _estimateViewHolder.CarousalImage.Visibility = ViewStates.Visible;
            _estimateViewHolder.EstimateProgressBar.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// viewType equals the position (see GetItemViewType), so it is used to look up the
        /// feature. FareEstimate gets its own layout with a progress bar; every other feature gets
        /// the shared card layout.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var feature = BookingFeatures[viewType];
            var itemView = LayoutInflater.From(parent.Context).Inflate(feature.BookingFeatureType == BookingFeatureType.FareEstimate ? Resource.Layout.EstimateFareItem : Resource.Layout.CarousalItem, parent, false);
            // OnClick is handed to the holder, which reports its adapter position when tapped.
            var viewHolder = new CarousalViewHolder(itemView, feature, OnClick);
            return viewHolder;
        }

        /// <summary>
        /// Sets the card width from the screen width and the feature count. Screens under 700 px
        /// fit three and a half cards; wider ones fit four and a half, or three and a half when
        /// there are exactly four. With few enough features the screen is split evenly, and only
        /// the partial-fit widths get 5 extra pixels. For example, 600 px with 5 features gives
        /// 600/3.5 = 171 after truncation, plus 5 = 176; 1080 px with 3 features gives 1080/3 = 360
        /// with nothing added.
        /// </summary>
        private void UpdateLayoutParams(View itemView)
        {
            var itemWidth = 100;
            bool willAdjustMargin = true;
            if (_screenWidth < 700)
            {
                if (BookingFeatures?.Count > 3) itemWidth = (int)(_screenWidth / 3.5);
                else
                {
                    itemWidth = _screenWidth / BookingFeatures.Count;
                    willAdjustMargin = false;
                }
            }
            else
            {
                if (BookingFeatures?.Count > 4) itemWidth = (int)(_screenWidth / 4.5);
                else if (BookingFeatures?.Count > 3) itemWidth = (int)(_screenWidth / 3.5);
                else
                {
                    itemWidth = _screenWidth / BookingFeatures.Count;
                    willAdjustMargin = false;
                }
            }

            if (willAdjustMargin) itemWidth += 5;

            itemView.SetMinimumWidth(itemWidth);
            itemView.LayoutParameters.Width = itemWidth;
        }

        public override int ItemCount => BookingFeatures.Count;

        /// <summary>
        /// Giving every position its own type lets OnCreateViewHolder recover the feature from
        /// viewType. RecyclerView then reuses a holder only for the same position, so each holder's
        /// layout and estimate wiring always match its feature.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        /// <summary>
        /// Sends a tap to the HomeFragment handler for that feature type; nothing happens for None
        /// or when the callback returns no fragment. The estimate handler is told that the tap came
        /// from the button.
        /// </summary>
        private void OnClick(int position)
        {
            var feature = BookingFeatures[position];
            var homeFragment = _callbackFunc();

            switch (feature.BookingFeatureType)
            {
                case BookingFeatureType.None:
                    break;
                case BookingFeatureType.FareEstimate:
                    homeFragment?.EstimatePressed(buttonPressed: true);
                    break;

                case BookingFeatureType.Tips:
                    homeFragment?.TipsPressed();
                    break;

                case BookingFeatureType.CarType:
                    homeFragment?.CarTypePressed();
                    break;

                case BookingFeatureType.Remarks:
                    homeFragment?.RemarksPressed();
                    break;

                case BookingFeatureType.PaymentMethod:
                    homeFragment?.PaymentMethodPressed();
                    break;

                case BookingFeatureType.Bid:
                    homeFragment?.BidPressed();
                    break;

                case BookingFeatureType.PreferredService:
                    homeFragment?.PreferredServicePressed();
                    break;

                case BookingFeatureType.PromoCode:
                    homeFragment?.PromocodePressed();
                    break;
            }
        }

        /// <summary>
        /// Neither this method nor OnItemUndo removes anything from BookingFeatures; both only make
        /// RecyclerView rebind the card, so it redraws from the current booking state.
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
        /// Rebinds every card, which also captures the estimate holder again once the estimate card
        /// is bound.
        /// </summary>
        public void UndoItems()
        {
            NotifyDataSetChanged();
        }
    }
}
