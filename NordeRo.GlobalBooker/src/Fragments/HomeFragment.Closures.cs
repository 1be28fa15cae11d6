using Android.App;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Activities;
using NordeRo.GlobalBooker.Fragments.BottomSheetDialogFragments;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.ResponseData;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordeRo.GlobalBooker.Fragments
{
    public partial class HomeFragment : AndroidX.Fragment.App.Fragment, IOnMapReadyCallback, GoogleMap.IOnCameraMoveListener, GoogleMap.IOnCameraIdleListener, GoogleMap.IOnMyLocationButtonClickListener, GoogleMap.IOnCameraMoveStartedListener, IBackButton
    {
        /// <summary>
        /// Reports whether a horizontal list can still scroll left or right, so the caller can show
        /// or hide its scroll arrows.
        /// </summary>
        protected class OnScrollListener : RecyclerView.OnScrollListener
        {
            private readonly Action<bool, bool> _callbackAction;
            private GridLayoutManager _layoutManager;
            public bool IsLoading { get; set; }
            private readonly int _screenWidth = Android.App.Application.Context.Resources.DisplayMetrics.WidthPixels;
            private int _curXScroll = 0;

            public OnScrollListener(GridLayoutManager layoutManager, Action<bool, bool> callbackAction)
            {
                _layoutManager = layoutManager;
                _callbackAction = callbackAction;
            }

            public void Reset()
            {
                _curXScroll = 0;
            }

            public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
            {
                base.OnScrolled(recyclerView, dx, dy);

                // Position is summed from each dx and never read back from the RecyclerView, so
                // Reset must be called whenever the list is rebuilt or it will drift.
                _curXScroll += dx;

                // Assumes every item has the width of the first visible child, so items of mixed
                // widths give a wrong total.
                int itemWidth = recyclerView.GetChildAt(0).LayoutParameters.Width;

                // For example, 10 items of 200 px give a total of 2000 px.
                int totalScrollWidth = itemWidth * recyclerView.GetAdapter().ItemCount;

                var canScrollLeft = true;
                var canScrollRight = true;

                if (_curXScroll <= 0) canScrollLeft = false;
                // On a 1080 px wide screen with a 2000 px total, the right end is reached once the
                // offset reaches 920 px.
                if (_curXScroll >= totalScrollWidth - _screenWidth) canScrollRight = false;

                _callbackAction?.Invoke(canScrollLeft, canScrollRight);
            }
        }

        /// <summary>
        /// Closes the trip summary, then lets booking details load again. The flag is set under the
        /// same lock its readers use.
        /// </summary>
        private void cap(TripSummaryFragment summaryFragment)
        {
            FragmentsManager.Instance.RemoveFragment(Activity as AppCompatActivity, summaryFragment, true,
                true);
            lock (_bookingDetailsLock)
            {
                _canLoadDetails = true;
            }
        }

        /// <summary>
        /// Turns the co-payment method into the main payment method and drops the account before
        /// the booking is created again.
        /// </summary>
        private void caq()
        {
            // CoPaymentMethod must be read before it is set to None on the next line.
            CurBooking.PaymentMethod = CurBooking.CoPaymentMethod.Value;
            CurBooking.CoPaymentMethod = BookingPaymentMethod.None;

            CurBooking.Account = null;

            CreateBooking(true);
        }

        [Serializable]
        private sealed class hv
        {
            public static readonly hv cax = new hv();
            public static Func<BookingFeature, int> cay;
            public static Func<BookingFeature, int> caz;

            public hv()
            {
            }

            internal void cbv()
            {
            }

            public static Action cba;

            public static Action<string> cbb;

            public static Action cbc;

            public static Action cbd;

            public static Func<BookingFeature, bool> cbe;

            public static Func<BookingFeature, bool> cbf;

            public static Func<FleetDetails, bool> cbg;

            public static Func<BookingFeature, bool> cbh;

            public static Func<BookingFeature, bool> cbi;

            public static Func<BookingFeature, bool> cbj;

            public static Func<BookingFeature, bool> cbk;

            public static Func<BookingFeature, bool> cbl;

            public static Func<BookingFeature, bool> cbm;

            public static Func<BookingFeature, int> cbn;

            public static Action cbo;

            public static Func<PaymentGatewaySettings, bool> cbp;

            internal void ccj()
            {
            }

            public static Func<KeyValuePair<string, Marker>, string> cbq;
            public static Func<KeyValuePair<string, Marker>, Marker> cbr;
            
            public static Action cbs;

            internal string ccl(KeyValuePair<string, Marker> i) => i.Key;

            internal Marker ccm(KeyValuePair<string, Marker> i) => i.Value;
        }

        /// <summary>
        /// Holds the state for a service-area check. ccs decides whether the current booking is
        /// rebuilt or only has its pickup updated.
        /// </summary>
        private sealed class hx
        {
            public HomeFragment ccq;

            public NordeRo.GlobalBooker.Models.GlobalBookerModel model;

            public Action<BookingDetails, string, bool> callbackAction;

            public hx()
            {
            }

            internal void ccr()
            {
                ccq._progressBar.Visibility = ViewStates.Visible;
                ccq._imgUserLocation.Visibility = ViewStates.Gone;
            }

            /// <summary>
            /// Only the progress and location-button updates are posted to the UI thread.
            /// Everything below runs on the caller's thread.
            /// </summary>
            internal void ccs(ServiceDetails details)
            {
                (ccq.Activity as Activity)?.RunOnUiThread(() =>
                {
                    ccq._progressBar.Visibility = ViewStates.Gone;
                    ccq._imgUserLocation.Visibility = ViewStates.Visible;
                    if (ccq._mapMoveByLocationButton)
                    {
                        (ccq.Activity as HomeActivity).ShowHideRidePayForUserLocation(
                            NordeRo.GlobalBooker.Models.GlobalBookerModel.Instance.IsHomeLocation(ccq.CurBooking
                                ?.Pickup
                                ?.Address?.GEOLocation) && details.IsServiced);
                    }
                });

                // A new booking is built when the service details change or no booking exists yet.
                // Otherwise the existing booking keeps its fleet, payment, tip and destination.
                if (!Equals(details, ccq._serviceDetails) || ccq.CurBooking == null)
                {
                    ccq._serviceDetails = details;
                    ccq.CurBooking = null;

                    if (details.IsServiced)
                    {
                        ccq._llServicedAreaBookingOptions.Visibility = ViewStates.Visible;
                        ccq._llNonServicedAreaBookingOptions.Visibility = ViewStates.Gone;
                        ccq._checkNearbyCars = true;
                        // Starts the nearby-vehicle polling, which only runs while
                        // _checkNearbyCars is true.
                        ccq._nearbyCarHandler.Post(ccq._nearbyCarRunnable);
                        ccq._serviceFailureMessage = string.Empty;
                        ccq.DefaultTip = null;
                        // The pickup source is either a bare Address, which is wrapped here, or a
                        // BookingLocation, which is used as it is.
                        BookingLocation pickup = ccq._bookingAddress.GetType() == typeof(Address)
                            ? new BookingLocation()
                            {
                                Address = ccq._bookingAddress as Address,
                                AddressType = LocationAddressType.Address
                            }
                            : ccq._bookingAddress as BookingLocation;
                        // The remark is cloned so later edits to the booking do not change the
                        // remark the user picked.
                        if (ccq._selectedRemark != null)
                            pickup.Remark = ccq._selectedRemark?.Clone() as NameIdentifierPair;
                        ccq.CurBooking = new BookingDetails()
                        {
                            Pickup = pickup,
                            RequestedDateType = BookingDateType.NextAvailable
                        };
                        ccq.UpdateTimeZone();
                        var isInHomeBoundaries = model.IsHomeLocation(ccq.CurBooking.Pickup?.Address?.GEOLocation);
                        ccq.SetRemarks(isInHomeBoundaries);
                        // Defaults, host configuration and the tip rule all depend on whether the
                        // pickup is inside the home area.
                        var customerDefault = isInHomeBoundaries
                            ? model.HomeBookingDefaults
                            : model.RoamingBookingDefaults;
                        if (customerDefault != null)
                        {
                            ccq._hostConfiguration = isInHomeBoundaries
                                ? model.HostConfigurationHome
                                : model.HostConfigurationRoaming;
                            FleetDetails defaultFleet = null;
                            CarType defaultCarType = null;
                            var fleetDetails = ccq._serviceDetails.GetActiveFleetsForArea(ccq._hostConfiguration.Fleets);
                            if (fleetDetails?.Count > 0)
                            {
                                // Identifiers are matched with an ordinal comparison, so case
                                // matters.
                                defaultFleet = fleetDetails?.FirstOrDefault(af =>
                                    string.CompareOrdinal(af.Identifier, customerDefault?.FleetID) == 0);
                                if (defaultFleet != null)
                                {
                                    defaultCarType = defaultFleet?.CarTypes?.FirstOrDefault(ct =>
                                        string.CompareOrdinal(ct.Identifier, customerDefault?.CarTypeID) == 0);
                                }

                                // If the customer's car type is not offered here, the first active
                                // fleet and its default car type are used instead.
                                if (defaultCarType == null)
                                {
                                    defaultFleet = fleetDetails[0];
                                    defaultCarType = defaultFleet?.DefaultCarType;
                                    var fleetDefault = ccq._hostConfiguration.GetFleet(customerDefault?.FleetID);
                                    var carTypeDefault = fleetDefault?.FindCarType(customerDefault?.CarTypeID);
                                    // The dialog appears only when the customer's saved car type
                                    // has a name. Its first button keeps the saved defaults
                                    // unchanged.
                                    if (!string.IsNullOrWhiteSpace(carTypeDefault?.Name))
                                    {
                                        var title = ccq.Resources.GetString(Resource.String.car_type);
                                        var message = string.Format(ccq.Resources.GetString(Resource.String.default_car_type_not_in_area), carTypeDefault?.Name, defaultCarType?.Name);
                                        var dialog = new LORRIRIAAlertDialogWithTwoButtons(title, message, ccq.Resources.GetString(Resource.String.ok), ccq.Resources.GetString(Resource.String.ok_and_update_default), () =>
                                        {

                                        }, () =>
                                        {
                                            // The defaults are cloned so the stored defaults stay
                                            // untouched until ChangeDefaults applies the new fleet
                                            // and car type.
                                            var updatedDefaults = customerDefault?.Clone() as CustomerBookingDefaults;
                                            updatedDefaults.CarTypeID = defaultCarType?.Identifier?.Clone() as string;
                                            updatedDefaults.FleetID = defaultFleet?.Identifier?.Clone() as string;
                                            GlobalBookerModel.Instance.ChangeDefaults(updatedDefaults, null, isInHomeBoundaries, s =>
                                            {

                                            });
                                        });
                                        dialog.Show(ccq.ParentFragmentManager, "Non Matching Car Type");
                                    }
                                }
                                // The fleet and car type are set before the payment lookup,
                                // because that lookup uses defaultFleet's settings.
                                ccq.SetBookingFleetAndCarType(defaultFleet, defaultCarType, false);
                                var fleetSetting = ccq._serviceDetails?.FleetSettings?.FirstOrDefault(fs =>
                                    string.CompareOrdinal(fs.Identifier, defaultFleet?.Identifier) == 0);
                                // The customer's payment method is kept only if this fleet accepts
                                // it. Otherwise the fleet's default method is used.
                                var matchesPaymentMethod = fleetSetting?.PaymentMethods?.Any(pm =>
                                                               pm == customerDefault?.PaymentMethod) == true;
                                if (matchesPaymentMethod)
                                {
                                    ccq.CurBooking.PaymentMethod = (BookingPaymentMethod)customerDefault?.PaymentMethod;
                                }
                                else if (fleetSetting != null)
                                {
                                    ccq.CurBooking.PaymentMethod =
                                        (BookingPaymentMethod)fleetSetting?.DefaultPaymentMethod;
                                }

                                // A default tip is applied only inside the home area.
                                if (isInHomeBoundaries && !string.IsNullOrWhiteSpace(customerDefault?.TipID))
                                {
                                    ccq.DefaultTip = ccq._serviceDetails?.Tips?.FirstOrDefault(t =>
                                        string.CompareOrdinal(t?.Identifier, customerDefault?.TipID) == 0);
                                }

                                // The tip is copied onto the booking only when paying by card.
                                if (ccq.CurBooking.PaymentMethod == NordeRo.GlobalBooker.Models.BookingPaymentMethod.Card)
                                {
                                    if (ccq.DefaultTip is not null)
                                    {
                                        ccq.CurBooking.Tip = ccq.DefaultTip;
                                    }
                                }



                                ccq.EnableDisableButtons(true);
                                callbackAction?.Invoke(ccq.CurBooking, null, true);
                            }
                            else
                            {
                                // No active fleet covers this area, so booking stays disabled and
                                // the callback reports false.
                                ccq.EnableDisableButtons(false);
                                callbackAction?.Invoke(ccq.CurBooking, null, false);
                            }
                        }
                    }
                    else
                    {
                        ccq._llServicedAreaBookingOptions.Visibility = ViewStates.Gone;
                        ccq._llNonServicedAreaBookingOptions.Visibility = ViewStates.Visible;
                        // Outside a serviced area, nearby-vehicle polling stops on its next check
                        // and the remarks are dropped.
                        ccq._checkNearbyCars = false;
                        ccq._remarks = null;
                        BookingLocation pickup = ccq._bookingAddress.GetType() == typeof(Address)
                            ? new BookingLocation()
                            {
                                Address = ccq._bookingAddress as Address,
                                AddressType = LocationAddressType.Address
                            }
                            : ccq._bookingAddress as BookingLocation;
                        if (ccq._selectedRemark != null)
                            pickup.Remark = ccq._selectedRemark?.Clone() as NameIdentifierPair;
                        ccq.CurBooking = new BookingDetails()
                        {
                            Pickup = pickup,
                            RequestedDateType = BookingDateType.NextAvailable
                        };
                        ccq.EnableDisableButtons(false);
                        // Only this branch passes the service's failure message to the callback.
                        callbackAction?.Invoke(ccq.CurBooking, details.ServiceFailureMessage, false);
                    }
                }
                else
                {
                    //Still service is available
                    if (details?.IsServiced ?? false)
                    {
                        ccq._llServicedAreaBookingOptions.Visibility = ViewStates.Visible;
                        ccq._llNonServicedAreaBookingOptions.Visibility = ViewStates.Gone;
                        ccq._checkNearbyCars = true;
                        ccq._nearbyCarHandler.Post(ccq._nearbyCarRunnable);
                        ccq._serviceFailureMessage = string.Empty;
                        BookingLocation pickup = ccq._bookingAddress.GetType() == typeof(Address)
                            ? new BookingLocation()
                            {
                                Address = ccq._bookingAddress as Address,
                                AddressType = LocationAddressType.Address
                            }
                            : ccq._bookingAddress as BookingLocation;
                        if (ccq._selectedRemark != null) pickup.Remark = ccq._selectedRemark.Clone() as NameIdentifierPair;
                        // Only the pickup is replaced, so the chosen destination, fleet and
                        // payment stay on the booking.
                        ccq.CurBooking.Pickup = pickup;
                        ccq.EnableDisableButtons(true);

                        // The estimate is refreshed only when a valid destination is already set.
                        if (ccq.CurBooking.Destination?.Address?.GEOLocation?.IsValidLocation() == true)
                            ccq.UpdateEstimate(null);
                        callbackAction?.Invoke(ccq.CurBooking, null, true);
                    }
                    else
                    {
                        ccq._llServicedAreaBookingOptions.Visibility = ViewStates.Gone;
                        ccq._llNonServicedAreaBookingOptions.Visibility = ViewStates.Visible;

                        ccq._checkNearbyCars = false;
                        ccq._remarks = null;
                        if (ccq.CurBooking != null)
                        {
                            // Tip and fixed price are cleared because the pickup is no longer in a
                            // serviced area.
                            ccq.CurBooking.Tip = null;
                            ccq.CurBooking.FixedPriceEnabled = false;
                            BookingLocation pickup = ccq._bookingAddress.GetType() == typeof(Address)
                                ? new BookingLocation()
                                {
                                    Address = ccq._bookingAddress as Address,
                                    AddressType = LocationAddressType.Address
                                }
                                : ccq._bookingAddress as BookingLocation;
                            if (ccq._selectedRemark != null)
                                pickup.Remark = ccq._selectedRemark?.Clone() as NameIdentifierPair;
                            ccq.CurBooking.Pickup = pickup;
                        }

                        ccq.EnableDisableButtons(false);
                        callbackAction?.Invoke(ccq.CurBooking, null, false);
                    }
                }
            }
        }

        private sealed class hy
        {
            public ServiceDetails details;

            public HomeFragment.hx cct;

            public hy()
            {
            }

            /// <summary>
            /// Same UI update as the one posted from ccs: hides the progress bar and, after a move
            /// made with the location button, shows or hides ride-pay for the pickup.
            /// </summary>
            internal void ccu()
            {
                cct.ccq._progressBar.Visibility = ViewStates.Gone;
                cct.ccq._imgUserLocation.Visibility = ViewStates.Visible;
                if (cct.ccq._mapMoveByLocationButton)
                {
                    (cct.ccq.Activity as HomeActivity).ShowHideRidePayForUserLocation(
                        NordeRo.GlobalBooker.Models.GlobalBookerModel.Instance.IsHomeLocation(cct.ccq.CurBooking
                            ?.Pickup
                            ?.Address?.GEOLocation) && details.IsServiced);
                }
            }
        }

        /// <summary>
        /// Matching predicates against the customer's saved defaults. String identifiers use an
        /// ordinal, case-sensitive comparison.
        /// </summary>
        private sealed class hz
        {
            public CustomerBookingDefaults customerDefault;

            public bool isInHomeBoundaries;

            public hz()
            {
            }

            internal bool ccv(FleetDetails af) => string.CompareOrdinal(af.Identifier, customerDefault?.FleetID) == 0;

            internal bool ccw(CarType ct) => string.CompareOrdinal(ct.Identifier, customerDefault?.CarTypeID) == 0;

            internal bool ccx(BookingPaymentMethod pm) => pm == customerDefault?.PaymentMethod;

            internal bool ccy(TipInfo t) => string.CompareOrdinal(t?.Identifier, customerDefault?.TipID) == 0;
        }

        private sealed class ia
        {
            public CarType defaultCarType;

            public FleetDetails defaultFleet;

            public HomeFragment.hz ccz;

            public ia()
            {
            }

            /// <summary>
            /// Saves the fleet and car type used in place of the customer's defaults as the new
            /// defaults, for the home or roaming set as captured.
            /// </summary>
            internal void cda()
            {
                CustomerBookingDefaults updatedDefaults = ccz.customerDefault?.Clone() as CustomerBookingDefaults;
                updatedDefaults.CarTypeID = defaultCarType?.Identifier?.Clone() as string;
                updatedDefaults.FleetID = defaultFleet?.Identifier?.Clone() as string;
                GlobalBookerModel.Instance.ChangeDefaults(updatedDefaults, null, ccz.isInHomeBoundaries,
                    s => { });
            }

            internal bool cdb(FleetServiceSettings fs) => string.CompareOrdinal(fs.Identifier, defaultFleet?.Identifier) == 0;
        }

        private sealed class ib
        {
            public GetNearbyVehiclesResponseData data;

            public HomeFragment cdc;

            public ib()
            {
            }

            /// <summary>
            /// Applies a nearby-vehicles response: shows the ETA, then syncs the vehicle markers.
            /// </summary>
            internal void cdd()
            {
                cdc._etaProgressBar.Visibility = ViewStates.Gone;
                // The cast truncates, and the result is raised to at least 1. For example, 0.4 min
                // shows as 1 and 3.9 min shows as 3.
                cdc._eta = (int)data.NearestVehicleInMinutes;
                if (cdc._eta < 1)
                    cdc._eta = 1;
                cdc._lblEtaMins.SetText(cdc.EtaDescription(cdc._eta),
                    TextView.BufferType.Spannable);
                cdc._lblEtaMins.Visibility = ViewStates.Visible;

                if (data?.Vehicles == null)
                {
                    // With no vehicle list, the whole map is cleared together with the marker
                    // dictionary, so the two stay in step.
                    cdc._map?.Clear();
                    cdc._vehicleMarkers?.Clear();
                }
                else
                {
                    cdc.UpdateNearByVehicles(data.Vehicles);

                    if (data?.Vehicles?.Count > 0)
                    {
                        foreach (var vehicle in data.Vehicles)
                        {
                            // Vehicles that already have a marker are moved. Others get a new
                            // marker keyed by their identifier.
                            if (cdc._vehicleMarkers?.Count > 0 &&
                                cdc._vehicleMarkers?.ContainsKey(vehicle.Identifier) == true)
                                cdc.UpdateVehicleOnMap((double)vehicle?.GEOLocation?.Latitude,
                                    (double)vehicle?.GEOLocation?.Longitude, cdc._vehicleMarkers[vehicle.Identifier]);
                            else
                                cdc.AddVehicleMarkerToMap((double)vehicle?.GEOLocation?.Latitude,
                                    (double)vehicle?.GEOLocation?.Longitude, vehicle?.Identifier);
                        }
                    }
                }
            }
        }

        private sealed partial class im
        {
            public HomeFragment cdw;

            public FleetDetails fleet;

            public string tipString;

            public bool buttonPressed;

            public Action<ServiceEstimateResponseData> cdx;

            public Action cdy;

            public Action<BookingLocation, AddressSelectionFragment> cdz;

            public Action<AddressSelectionFragment> cea;

            public Action<bool> ceb;

            public im()
            {
            }

            /// <summary>
            /// Opens destination selection. Any estimate and pending estimate request are dropped
            /// first, so a late reply cannot show the old price.
            /// </summary>
            internal void cec()
            {
                var isInHomeBoundaries =
                    NordeRo.GlobalBooker.Models.GlobalBookerModel.Instance.IsHomeLocation(cdw.CurBooking?.Pickup
                        ?.Address?.GEOLocation);
                var currentLocation = new GEOLocation(cdw._map?.CameraPosition?.Target);

                bool isRoamingEnabled =
                    GlobalBookerModel.Instance.AppConfiguration?.RoamingEnabled ?? false;
                cdw.ResetEstimate();
                cdw._estimateRequest?.Cancel();
                // The roaming geocoder is used only when roaming is enabled and the pickup is
                // outside the home area. Otherwise the home geocoder is used.
                FragmentsManager.Instance.AddFragment(cdw.Activity as AppCompatActivity,
                    Resource.Id.frameContainer,
                    new AddressSelectionFragment(currentLocation, cdw.CurBooking?.Destination, false, false,
                        isRoamingEnabled ? isInHomeBoundaries ? cdw._homeGeocodeService : cdw._roamingGeocodeService : cdw._homeGeocodeService,
                        ced, ceg, !cdw.IsHomeBooking()), false, null, false);
            }

            /// <summary>
            /// A new destination makes any earlier price invalid, so the price type is reset to
            /// None before the destination is stored.
            /// </summary>
            internal void ced(BookingLocation location, AddressSelectionFragment fragment)
            {
                if (cdw.CurBooking != null)
                {
                    cdw.ResetEstimate();
                    cdw.CurBooking.Price = new BookingPrice() { Type = BookingPriceType.None };
                    cdw.CurBooking.Destination = location;
                }

                FragmentsManager.Instance.RemoveFragment(cdw.Activity as AppCompatActivity, fragment, true,
                    true);
                (cdw.Activity as Activity)?.RunOnUiThread(cee);
            }

            internal void cee()
            {
                cdw.UpdateUI();
                cdw.UpdateEstimate(cef);
            }

            /// <summary>
            /// An empty or blank estimate text is treated as a failure.
            /// </summary>
            internal void cef(ServiceEstimateResponseData data)
            {
                var estimateState = new HomeFragment.io();
                estimateState.cej = this;
                estimateState.data = data;
                if (!string.IsNullOrWhiteSpace(estimateState.data?.ToString()))
                {
                    // A successful estimate leads to a quote prompt only for fleets with price
                    // quotes enabled. Otherwise nothing more is shown.
                    if (fleet?.PriceQuoteEnabled ?? false)
                    {
                        var quoteState = new HomeFragment.ip();
                        quoteState.cem = estimateState;
                        quoteState.title = string.Format(cdw.Resources.GetString(Resource.String.quote_for_trip), quoteState.cem.data.ToString());
                        (cdw.Activity as Activity)?.RunOnUiThread(quoteState.cen);
                    }
                }
                else
                {
                    // The error dialog title says quote or estimate depending on whether the fleet
                    // uses price quotes.
                    if (fleet?.PriceQuoteEnabled ?? false)
                    {
                        var dialogFragment = new LORRIRIAAlertDialogFragment(cdw.Resources.GetString(Resource.String.quote), cdw.Resources.GetString(Resource.String.unable_to_estimate), null);
                        dialogFragment.Show(cdw.ParentFragmentManager, "Estimate Error Dialog");
                    }
                    else
                    {
                        var dialogFragment = new LORRIRIAAlertDialogFragment(cdw.Resources.GetString(Resource.String.estimate), cdw.Resources.GetString(Resource.String.unable_to_estimate), null);
                        dialogFragment.Show(cdw.ParentFragmentManager, "Estimate Error Dialog");
                    }
                }
            }

            /// <summary>
            /// Back from the destination picker closes only the picker.
            /// </summary>
            internal void ceg(AddressSelectionFragment fragment)
            {
                FragmentsManager.Instance.RemoveFragment(cdw.Activity as AppCompatActivity, fragment, true, true);
            }
        }

        /// <summary>
        /// An estimate that came back for the destination prompt.
        /// </summary>
        private sealed class io
        {
            public im cej;

            public ServiceEstimateResponseData data;
        }

        /// <summary>
        /// The quote prompt for an estimate.
        /// </summary>
        private sealed class ip
        {
            public io cem;

            public string title;

            /// <summary>
            /// Accepting books at once at the quoted price, keeping the tip only when it was
            /// accepted with the tip.
            /// </summary>
            internal void cen()
            {
                HomeFragment fragment = cem.cej.cdw;
                new AcceptQuoteAndBookBottomSheetDialogFragment(title, withTip =>
                {
                    fragment.CurBooking.Price = new BookingPrice() { Type = BookingPriceType.Quote, Amount = fragment.EstimateAmount(cem.data) };
                    fragment.CurBooking.CurrencySymbol = cem.data?.CurrencySymbol?.Clone() as string;
                    fragment.CurBooking.CurrencyCode = cem.data?.CurrencyCode?.Clone() as string;
                    if (!withTip)
                        fragment.CurBooking.Tip = null;

                    fragment._btnBookNow.PerformClick();
                }, fragment.Activity as AppCompatActivity, cem.cej.tipString).Show(fragment.ParentFragmentManager, "Quote Dialog");
            }
        }
    }
}
