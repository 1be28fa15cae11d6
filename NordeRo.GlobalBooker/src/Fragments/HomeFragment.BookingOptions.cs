/*
 * Builds the booking options on the home screen and reacts to presses on them. It resolves the
 * booking's fleet, car type, payment label and customer defaults from the host configuration and
 * service details. It keeps the destination row and the two booking buttons in step with the
 * current booking, and opens dialogs or fragments for the estimate, car type, tip, payment,
 * preferred service, remarks and promo code. Most handlers write the user's choice into CurBooking
 * in a callback and then call BindBookingFeatures to redraw the options. Fare estimates come from
 * GlobalBookerModel, and the latest request is kept in _estimateRequest so that only its reply
 * updates Estimate and the carousel adapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Gms.Maps.Model;
using Android.OS;
using AndroidX.Core.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Adapters;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.ResponseData;
using NordeRo.GlobalBooker.Networking.Booking;
using NordeRo.GlobalBooker.Utils;
using Xamarin.Essentials;
using Android.Net;
using Android.Gms.Maps;
using Android.Gms.Location;
using Android.Locations;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Fragments.BottomSheetDialogFragments;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace NordeRo.GlobalBooker.Fragments
{
    public partial class HomeFragment : AndroidX.Fragment.App.Fragment, IOnMapReadyCallback,
        GoogleMap.IOnCameraMoveListener, GoogleMap.IOnCameraIdleListener, GoogleMap.IOnMyLocationButtonClickListener, GoogleMap.IOnCameraMoveStartedListener,
        IBackButton
    {
        #region Main Booking Features

        /// <summary>
        /// Looks up a label first in the service's fleet settings, matching the booking's fleet by
        /// ordinal identifier and then the facility for this method. A non-blank custom label wins;
        /// otherwise a built-in string is used.
        /// </summary>
        private string PaymentMethodName(BookingPaymentMethod paymentMethod)
        {
            string customBookingPaymentFacilityLabel = _serviceDetails?.FleetSettings?.FirstOrDefault(fs => string.CompareOrdinal(fs.Identifier, CurBooking?.Fleet?.Identifier) == 0)
                ?.BookingPaymentFacilities?.FirstOrDefault(bpf => bpf.PaymentFacility == paymentMethod)?.Label;

            if (!string.IsNullOrWhiteSpace(customBookingPaymentFacilityLabel))
                return customBookingPaymentFacilityLabel;

            // None shares the cash label, so a booking with no chosen method reads as cash.
            switch (paymentMethod)
            {
                case BookingPaymentMethod.None:
                    return Resources.GetString(Resource.String.cash);
                case BookingPaymentMethod.Cash:
                    return Resources.GetString(Resource.String.cash);
                case BookingPaymentMethod.Account:
                    return Resources.GetString(Resource.String.account);
                case BookingPaymentMethod.Card:
                    return Resources.GetString(Resource.String.card);
                case BookingPaymentMethod.Other:
                    return Resources.GetString(Resource.String.other);
            }

            // Any enum value the switch does not list also falls back to the cash label.
            return Resources.GetString(Resource.String.cash);
        }

        /// <summary>
        /// Syncs the destination text, the destination rows and the enabled state of both booking
        /// buttons with CurBooking, then rebinds the option views.
        /// </summary>
        private void UpdateUI()
        {
            if (_txtDestinationAddress != null)
            {
                if (CurBooking?.Destination != null)
                    _txtDestinationAddress.Text = CurBooking?.Destination?.Address.HomeScreenAddress;
                else
                {
                    _txtDestinationAddress.Text = null;
                    // The estimate is dropped together with the destination, so a fare for a
                    // removed destination is not kept.
                    Estimate = null;
                }
            }

            // Only an explicit false from IsServiced hides the rows; a null _serviceDetails or a
            // null IsServiced leaves them to the branches below.
            var hideDestination = CurBooking == null || _serviceDetails?.IsServiced == false;

            if (hideDestination)
            {
                _llShowDestination.Visibility = ViewStates.Gone;
                _rlDestinationDetails.Visibility = ViewStates.Gone;
            }
            else
            {
                // With a destination set, booking is allowed only when its location is valid; row
                // visibility is left as it was in this branch.
                if (CurBooking.Destination != null)
                {
                    _btnBookNow.Enabled = CurBooking?.Destination?.Address?.GEOLocation?.IsValidLocation() == true;
                    _btnBookLater.Enabled = CurBooking?.Destination?.Address?.GEOLocation?.IsValidLocation() == true;
                }
                else if (_serviceDetails?.ServiceSettings?.BookingDestinationOptional == true)
                {
                    _btnBookNow.Enabled = true;
                    _btnBookLater.Enabled = true;
                    _llShowDestination.Visibility = ViewStates.Visible;
                    _rlDestinationDetails.Visibility = ViewStates.Gone;
                    _hideDestinationView.Visibility = ViewStates.Visible;
                }
                else
                {
                    // Here Destination is null, so both comparisons are false and the buttons stay
                    // disabled until a destination is picked.
                    _btnBookNow.Enabled = CurBooking?.Destination?.Address?.GEOLocation?.IsValidLocation() == true;
                    _btnBookLater.Enabled = CurBooking?.Destination?.Address?.GEOLocation?.IsValidLocation() == true;

                    _llShowDestination.Visibility = ViewStates.Gone;
                    _rlDestinationDetails.Visibility = ViewStates.Visible;
                    // The empty destination field turns its hint red and reads as required.
                    _txtDestinationAddress.SetHintTextColor(ContextCompat.GetColorStateList(Activity, Android.Resource.Color.HoloRedLight));
                    _txtDestinationAddress.Hint = Resources.GetString(Resource.String.destination_required);
                    _hideDestinationView.Visibility = ViewStates.Gone;
                }
            }

            // Set the Various Booking Features
            BindBookingFeatures();
        }

        public HomeFragment Fragment()
        {
            return this;
        }

        /// <summary>
        /// Matches the booking's fleet by ordinal identifier among the host's fleets; when nothing
        /// matches, the first configured fleet is used, so the result is null only when there are
        /// no fleets.
        /// </summary>
        public FleetDetails BookingFleet()
        {
            var fleet = _hostConfiguration?.Fleets?.FirstOrDefault(f => string.CompareOrdinal(f.Identifier, CurBooking?.Fleet?.Identifier) == 0);

            return fleet ?? _hostConfiguration?.Fleets?.FirstOrDefault();
        }

        /// <summary>
        /// Falls back to the "any" string when the booking's car type is not found in the resolved
        /// fleet.
        /// </summary>
        public string CarTypeAlias()
        {
            FleetDetails fleet = BookingFleet();
            CarType carType = BookingCarType(fleet);

            return carType != null ? carType?.Alias() : Resources.GetString(Resource.String.any);
        }

        /// <summary>
        /// Returns null when the fleet has no car type whose identifier equals the booking's,
        /// compared ordinally.
        /// </summary>
        public CarType BookingCarType(FleetDetails fleet)
        {
            return fleet?.CarTypes?.FirstOrDefault(ct => string.CompareOrdinal(ct.Identifier, CurBooking?.CarType?.Identifier) == 0);
        }

        /// <summary>
        /// Picks the home or roaming defaults by whether the pickup lies at the home location; with
        /// no valid pickup there are no defaults and null is returned.
        /// </summary>
        public CustomerBookingDefaults BookingDefaults()
        {
            if (CurBooking?.Pickup?.Address?.GEOLocation.IsValidLocation() == true)
                return GlobalBookerModel.Instance.IsHomeLocation(CurBooking?.Pickup?.Address?.GEOLocation)
                    ? GlobalBookerModel.Instance.HomeBookingDefaults
                    : GlobalBookerModel.Instance.RoamingBookingDefaults;

            return null;
        }

        #endregion

        #region Get Service Rates Request

        /// <summary>
        /// Estimate is cleared at once on the calling thread, while the adapter is reset on the UI
        /// thread.
        /// </summary>
        private void ResetEstimate()
        {
            Estimate = null;

            Activity?.RunOnUiThread(() =>
            {
                _carousalCardAdapter?.ResetEstimate();
            });
        }

        /// <summary>
        /// Clears the current estimate, tells the adapter on the UI thread with a null estimate and
        /// the flag set, then starts a new request whose reply is applied on the UI thread.
        /// </summary>
        private void UpdateEstimate(Action<ServiceEstimateResponseData> callbackAction = null)
        {
            Estimate = null;

            Activity?.RunOnUiThread(() =>
            {
                _carousalCardAdapter?.UpdateEstimate(null, true);
            });

            int curBookingHashCode = CurBooking.GetHashCode();

            // The returned request is stored before any reply can arrive, which is what the
            // comparison inside the reply checks against.
            _estimateRequest = GlobalBookerModel.Instance.RetrieveServiceEstimate(CurBooking, (data, request) =>
            {
                Activity?.RunOnUiThread(() =>
                {
                    // Only the reply to the most recent request is applied. A reply that arrives
                    // after a newer request has started leaves the estimate as it is and passes null
                    // to the callback, so an older booking's fare never shows.
                    if (request == _estimateRequest)
                    {
                        Estimate = data;

                        _carousalCardAdapter?.UpdateEstimate(data, false);

                        // The callback runs after Estimate and the adapter are updated, so it sees
                        // the new fare.
                        callbackAction?.Invoke(data);
                    }
                    else
                    {
                        callbackAction?.Invoke(null);
                    }
                });
            });
        }

        /// <summary>
        /// Rounds both toll variants to whole units with banker's rounding and returns the larger;
        /// a null, zero or negative value counts as 0. Example: IncTolls 24.5 and ExcTolls 22.7
        /// give 24 and 23, so the result is 24; IncTolls 25.5 would round to 26.
        /// </summary>
        private long EstimateAmount(ServiceEstimateResponseData estimate)
        {
            var incTolls = 0d;
            if (estimate?.IncTolls > 0)
                incTolls = Math.Round((double)estimate?.IncTolls, MidpointRounding.ToEven);

            var excTolls = 0d;
            if (estimate?.ExcTolls > 0)
                excTolls = Math.Round((double)estimate?.ExcTolls, MidpointRounding.ToEven);

            return (long)Math.Max(incTolls, excTolls);
        }

        #endregion

        #region View Interaction Functions

        /// <summary>
        /// buttonPressed false is the silent path: no destination sheet is shown, and with price
        /// quotes the quote is applied and booked without asking.
        /// </summary>
        public void EstimatePressed(bool buttonPressed = true)
        {
            if (_serviceDetails?.IsServiced == false)
                return;

            // A tip with a positive amount is normally added to the quote text.
            bool addTipToQuote = CurBooking?.Tip?.Amount > 0;

            var fleet = BookingFleet();

            // When the booking's tip is the default one, or there is no tip and no non-zero
            // default, the fleet's AddTipToQuotedFare setting decides instead.
            bool isDefaultTip = CurBooking?.Tip?.Equals(DefaultTip) == true || (CurBooking?.Tip == null && (DefaultTip == null || DefaultTip.Amount == 0));
            if (isDefaultTip)
                addTipToQuote = fleet?.AddTipToQuotedFare ?? false;

            // Amount tips show as currency symbol then amount, for example "$5"; other tip types
            // show as a percentage, for example "10%". The string is empty when the tip is not
            // added.
            string tipString = addTipToQuote && CurBooking?.Tip?.Amount > 0 ? (CurBooking?.Tip?.TipType == TipType.Amount ? $"{Estimate?.CurrencySymbol}{CurBooking?.Tip?.Amount}" : CurBooking?.Tip?.Amount + "%") : string.Empty;

            // Without a usable destination only a real press does anything, by offering to pick
            // one.
            if (CurBooking?.Destination == null || CurBooking?.Destination?.Address?.GEOLocation?.IsValidLocation() == false)
            {
                if (buttonPressed)
                {
                    EstimateBottomSheetDialogFragment dialog = new EstimateBottomSheetDialogFragment(() =>
                    {
                        // The destination is searched as from the destination row, which is shown
                        // first: the picked address becomes the destination and the estimate is
                        // requested.
                        _llShowDestination.PerformClick();
                        _rlDestinationDetails.PerformClick();
                    });
                    dialog.Show(ParentFragmentManager, "Select Destination Dialog");
                }
            }
            else
            {
                if (Estimate == null)
                {
                    // With no estimate yet, this fetches one and, when one comes back, re-enters
                    // with buttonPressed set to true. The quote or disclaimer dialog then shows
                    // even when the first call came from code.
                    UpdateEstimate((data) =>
                    {
                        if (data != null)
                            EstimatePressed(true);
                    });
                    return;
                }

                // For fleets with price quotes, a press asks the user to accept the rounded quote;
                // the silent path applies it straight away.
                if (fleet?.PriceQuoteEnabled == true)
                {
                    if (buttonPressed)
                    {
                        // The quote is the currency symbol followed by the rounded whole amount
                        // from EstimateAmount.
                        string priceQuote = $"{Estimate.CurrencySymbol}{EstimateAmount(Estimate)}";
                        string title = string.Format(Resources.GetString(Resource.String.quote_for_trip), priceQuote.ToString());

                        Activity?.RunOnUiThread(() =>
                            new AcceptQuoteAndBookBottomSheetDialogFragment($"{Resources.GetString(Resource.String.fare_estimate_price_quote_disclaimer)}\n\n{title}", (withTip) =>
                            {
                                // Accepting the quote fixes the booking price to the rounded
                                // estimate, copies its currency and drops the tip unless it was
                                // accepted with the tip, then books at once.
                                CurBooking.Price = new BookingPrice() { Type = BookingPriceType.Quote, Amount = EstimateAmount(Estimate) };
                                CurBooking.CurrencySymbol = Estimate?.CurrencySymbol?.Clone() as string;
                                CurBooking.CurrencyCode = Estimate?.CurrencyCode?.Clone() as string;
                                if (!withTip)
                                    CurBooking.Tip = null;

                                _btnBookNow.PerformClick();
                            }, (AppCompatActivity)Activity, tipString).Show(ParentFragmentManager, "Quote Dialog")
                        );
                    }
                    else
                    {
                        // The silent path always drops the tip before booking at the quoted price.
                        CurBooking.Price = new BookingPrice() { Type = BookingPriceType.Quote, Amount = EstimateAmount(Estimate) };
                        CurBooking.CurrencySymbol = Estimate?.CurrencySymbol?.Clone() as string;
                        CurBooking.CurrencyCode = Estimate?.CurrencyCode?.Clone() as string;
                        CurBooking.Tip = null;

                        _btnBookNow.PerformClick();
                    }
                }
                else
                {
                    // Fleets without price quotes only get a disclaimer; nothing is booked from
                    // here.
                    var dialog = new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.fare_estimate_disclaimer_title), Resources.GetString(Resource.String.fare_estimate_disclaimer_message), null);
                    dialog.Show(ParentFragmentManager, "Estimate Disclaimer Message");
                }
            }
        }

        /// <summary>
        /// Offers the fleets active for the serviced area, preselecting the booking's current fleet
        /// and car type.
        /// </summary>
        public void CarTypePressed()
        {
            if (CurBooking == null)
                return;

            var fleets = _serviceDetails?.GetActiveFleetsForArea(_hostConfiguration.Fleets);

            FleetDetails fleet = BookingFleet();
            CarType carType = BookingCarType(fleet);

            var dialog = new CarTypeSelectionDialogFragment(fleets, fleet, carType, (selectedFleet, selectedCarType) =>
            {
                // The chosen fleet and car type are stored first, then the option views are
                // rebound to show them.
                SetBookingFleetAndCarType(selectedFleet, selectedCarType, true);
                BindBookingFeatures();
            });
            dialog.Show(ParentFragmentManager, Resources.GetString(Resource.String.select_car_type));
        }

        public void TipsPressed()
        {
            if (CurBooking == null)
                return;

            // Tips are treated as unavailable when the service lists none or has no default
            // payment gateway; the alert is titled with the app's configured tip label.
            if (_serviceDetails?.Tips == null || _serviceDetails?.Tips?.Count == 0 || _serviceDetails?.DefaultPaymentGateway == null)
            {
                var dialog = new LORRIRIAAlertDialogFragment(GlobalBookerModel.Instance?.AppConfiguration?.TipLabel, Resources.GetString(Resource.String.service_not_available), null);
                dialog.Show(ParentFragmentManager, "Invalid Tip Dialog");
                return;
            }

            // The dialog works on a copy, so cancelling leaves the booking's tip untouched; the
            // chosen tip is copied again before it is stored.
            var curTip = CurBooking?.Tip?.Clone() as TipInfo;

            var dialog1 = new TipSelectionDialogFragment(curTip, false, (tip) =>
            {
                TipsCarouselSelected = true;

                CurBooking.Tip = tip?.Clone() as TipInfo;
                BindBookingFeatures();
            });
            dialog1.Show(ParentFragmentManager, "Select Tip");
        }

        /// <summary>
        /// The dialog gets the settings for the booking's resolved fleet and its payment
        /// facilities, and hands the choice to SetPaymentMethod.
        /// </summary>
        public void PaymentMethodPressed()
        {
            if (CurBooking == null)
                return;

            FleetDetails fleet = BookingFleet();
            FleetServiceSettings fleetSettings = _serviceDetails?.FleetSettings?.FirstOrDefault(fs => string.CompareOrdinal(fs.Identifier, fleet?.Identifier) == 0);

            // The booking's current payment method is passed in as the dialog's initial selection.
            var dialog = new PaymentSelectionDialogFragment(fleetSettings, (BookingPaymentMethod)CurBooking?.PaymentMethod, false, fleetSettings?.BookingPaymentFacilities, (selectedMethod) => { SetPaymentMethod(selectedMethod); });
            dialog.Show(ParentFragmentManager, "Select Payment Type");
        }

        /// <summary>
        /// Toggles preferred service: switching it off happens at once, while switching it on needs
        /// the user to confirm the fleet's message.
        /// </summary>
        public void PreferredServicePressed()
        {
            if (CurBooking == null)
                return;

            FleetDetails fleet = BookingFleet();
            FleetServiceSettings fleetSettings = _serviceDetails?.FleetSettings?.FirstOrDefault(fs => string.CompareOrdinal(fs.Identifier, fleet?.Identifier) == 0);

            // A fleet without a preferred-service message is treated as not offering it.
            if (string.IsNullOrWhiteSpace(fleetSettings?.PreferredServiceMessage))
            {
                MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.preferred_service), Resources.GetString(Resource.String.service_not_available_for_selected_car_type), Activity);
                return;
            }

            if (CurBooking?.IsPreferredService == true)
            {
                CurBooking.IsPreferredService = false;
                BindBookingFeatures();
            }
            else
            {
                string title = Resources.GetString(Resource.String.preferred_service);
                string message = fleetSettings.PreferredServiceMessage;

                // Cancel does nothing; only OK sets the flag and rebinds.
                var dialog = new LORRIRIAAlertDialogWithTwoButtons(title, message, Resources.GetString(Resource.String.cancel), Resources.GetString(Resource.String.ok), () => { }, () =>
                {
                    CurBooking.IsPreferredService = true;
                    BindBookingFeatures();
                });
                dialog.Show(ParentFragmentManager, "Preferred Service Dialog");
            }
        }

        public void RemarksPressed()
        {
            if (CurBooking == null)
                return;

            // The remarks are copied one by one, so edits made in the remarks screen do not change
            // _remarks.
            List<NameIdentifierPair> remarksList = new List<NameIdentifierPair>();
            if (_remarks?.Count > 0)
            {
                foreach (NameIdentifierPair remark in _remarks)
                    remarksList.Add(remark?.Clone() as NameIdentifierPair);
            }

            // When the pickup remark is free text (a name but no identifier) and the first list
            // entry also has no identifier, that entry takes the typed text, so the user sees what
            // they wrote before.
            if (!string.IsNullOrWhiteSpace(CurBooking?.Pickup?.Remark?.Name) && string.IsNullOrWhiteSpace(CurBooking?.Pickup?.Remark?.Identifier) && remarksList?.ElementAtOrDefault(0) != null && string.IsNullOrWhiteSpace(remarksList?.ElementAtOrDefault(0).Identifier))
                remarksList.ElementAt(0).Name = CurBooking?.Pickup?.Remark?.Name;

            // The remarks screen is added into frameContainer; its callback stores a copy of the
            // chosen remark, removes the screen, then rebinds.
            FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, new RemarksFragment(CurBooking?.Pickup?.Remark?.Clone() as NameIdentifierPair, remarksList, (remark, fragment) =>
            {
                CurBooking.Pickup.Remark = remark?.Clone() as NameIdentifierPair;
                FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, fragment, true, true);

                BindBookingFeatures();
            }));
        }

        public void BidPressed()
        {
        }

        /// <summary>
        /// Toggles the promo code: an existing code is removed at once, otherwise the promo code
        /// screen is opened to pick one.
        /// </summary>
        public void PromocodePressed()
        {
            if (CurBooking == null)
                return;

            if (CurBooking?.PromoCode != null)
            {
                CurBooking.PromoCode = null;
                BindBookingFeatures();
            }
            else
            {
                // The callback stores the code and removes the screen; the rebind is posted to the
                // UI thread.
                FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, new PromoCodesFragment(null, (promocode, fragment) =>
                {
                    CurBooking.PromoCode = promocode;
                    FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, fragment, true, true);

                    Activity?.RunOnUiThread(() =>
                    {
                        BindBookingFeatures();
                    });
                }));
            }
        }

        #region Booking Location Info

        /// <summary>
        /// Uses the pickup location when it is valid and otherwise the last known device location
        /// to decide whether the booking counts as a home booking.
        /// </summary>
        private bool IsHomeBooking()
        {
            return GlobalBookerModel.Instance.IsHomeLocation(CurBooking?.Pickup?.Address?.GEOLocation?.IsValidLocation() == true ? CurBooking?.Pickup?.Address?.GEOLocation : new GEOLocation { Latitude = GlobalBookerModel.Instance.LastLocation.Latitude, Longitude = GlobalBookerModel.Instance.LastLocation.Longitude });
        }

        #endregion

        #endregion
    }
}
