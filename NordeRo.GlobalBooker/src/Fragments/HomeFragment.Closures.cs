/*
 * Nested helpers of HomeFragment that react to service-area checks, destination picks, estimates
 * and nearby-vehicle updates by writing the fragment's private fields and views directly. The main
 * path is ServiceDetailsHandler.ApplyServiceDetails: it takes a service-area result, switches
 * between the serviced and non-serviced option panels and nearby-car checking, and then either
 * builds a fresh BookingDetails with fleet, car type, payment method and tip taken from the
 * customer's defaults, or only replaces the pickup on the current booking, before reporting
 * through its callback. DestinationSelection opens an address picker, stores the chosen
 * destination, asks for an estimate and, for fleets with price quotes enabled, passes the result
 * through EstimateReply to QuotePrompt, which fixes a quoted price and presses the book button.
 * OnScrollListener tells a horizontal list whether it can still scroll left or right, and
 * NearbyVehiclesUpdate refreshes the ETA label and the vehicle markers.
 */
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
        /// Keeps a running horizontal scroll offset and, after every scroll event, reports through
        /// the callback whether scrolling left and scrolling right are still possible, as
        /// (canScrollLeft, canScrollRight).
        /// </summary>
        protected class OnScrollListener : RecyclerView.OnScrollListener
        {
            private readonly Action<bool, bool> _callbackAction;
            private GridLayoutManager _layoutManager;
            public bool IsLoading { get; set; }
            /// <summary>
            /// The visible width is taken to be the full screen width in pixels, read once when the
            /// listener is created, so a later change in screen width is not picked up.
            /// </summary>
            private readonly int _screenWidth = Android.App.Application.Context.Resources.DisplayMetrics.WidthPixels;
            /// <summary>
            /// Sum of every dx seen since construction or the last Reset; it is the only record of
            /// the list position this class has.
            /// </summary>
            private int _curXScroll = 0;

            public OnScrollListener(GridLayoutManager layoutManager, Action<bool, bool> callbackAction)
            {
                _layoutManager = layoutManager;
                _callbackAction = callbackAction;
            }

            /// <summary>
            /// Zeroes the offset. Because the offset is rebuilt only from dx deltas, a list that is
            /// repositioned or refilled without scroll events would otherwise keep a stale value.
            /// </summary>
            public void Reset()
            {
                _curXScroll = 0;
            }

            public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
            {
                base.OnScrolled(recyclerView, dx, dy);

                // The offset grows as the list scrolls toward its end and shrinks as it scrolls
                // back.
                _curXScroll += dx;

                // The layout width of the first attached child is used as the width of every item.
                int itemWidth = recyclerView.GetChildAt(0).LayoutParameters.Width;

                // Total content width is that item width times the adapter's item count, with no
                // allowance for padding or decorations.
                int totalScrollWidth = itemWidth * recyclerView.GetAdapter().ItemCount;

                var canScrollLeft = true;
                var canScrollRight = true;

                if (_curXScroll <= 0) canScrollLeft = false;
                // Example: screen 1080 px, item 300 px, 6 items gives 1800 px, so right scrolling
                // is reported as impossible once the offset reaches 720; left is impossible at
                // offset 0 or below.
                if (_curXScroll >= totalScrollWidth - _screenWidth) canScrollRight = false;

                // Invoked on every scroll event, whether or not either flag changed.
                _callbackAction?.Invoke(canScrollLeft, canScrollRight);
            }
        }

        /// <summary>
        /// Closes the trip summary, then sets _canLoadDetails under _bookingDetailsLock so the
        /// write is ordered with other code that takes the same lock. Removal happens first, so
        /// details loading is re-enabled only after the summary is gone.
        /// </summary>
        private void CloseTripSummary(TripSummaryFragment summaryFragment)
        {
            FragmentsManager.Instance.RemoveFragment(Activity as AppCompatActivity, summaryFragment, true,
                true);
            lock (_bookingDetailsLock)
            {
                _canLoadDetails = true;
            }
        }

        /// <summary>
        /// Turns the co-payment method into the main payment method, clears the co-payment and the
        /// account, then creates the booking. The fields are changed before CreateBooking so the
        /// booking is built with the new method; CoPaymentMethod.Value throws
        /// InvalidOperationException if no co-payment method is set.
        /// </summary>
        private void UseCoPaymentAsPaymentMethod()
        {
            CurBooking.PaymentMethod = CurBooking.CoPaymentMethod.Value;
            CurBooking.CoPaymentMethod = BookingPaymentMethod.None;

            CurBooking.Account = null;

            CreateBooking(true);
        }

        [Serializable]
        private sealed class LambdaCache
        {
            /// <summary>
            /// One shared instance. Of the members here, the only ones with bodies that do anything
            /// are GetKey and GetValue, which project a marker dictionary entry to its key or its
            /// Marker.
            /// </summary>
            public static readonly LambdaCache Instance = new LambdaCache();
            public static Func<BookingFeature, int> cay;
            public static Func<BookingFeature, int> caz;

            public LambdaCache()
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

            /// <summary>
            /// Returns the entry's key string; GetValue below returns the Marker stored under it.
            /// </summary>
            internal string GetKey(KeyValuePair<string, Marker> i) => i.Key;

            internal Marker GetValue(KeyValuePair<string, Marker> i) => i.Value;
        }

        /// <summary>
        /// Holds the state for a service-area check. ApplyServiceDetails decides whether the current
        /// booking is rebuilt or only has its pickup updated.
        /// </summary>
        private sealed class ServiceDetailsHandler
        {
            /// <summary>
            /// The fragment whose views and booking fields this handler reads and writes.
            /// </summary>
            public HomeFragment homeFragment;

            /// <summary>
            /// Supplies home-boundary checks, home and roaming booking defaults and host
            /// configurations.
            /// </summary>
            public NordeRo.GlobalBooker.Models.GlobalBookerModel model;

            /// <summary>
            /// Receives the booking, a failure message and whether booking buttons were enabled.
            /// The message is non-null only when a new result says the area is not serviced. When
            /// the area is serviced but the matching customer defaults are null, the callback is
            /// not invoked at all.
            /// </summary>
            public Action<BookingDetails, string, bool> callbackAction;

            public ServiceDetailsHandler()
            {
            }

            /// <summary>
            /// Shows the spinner and hides the user-location icon while a check runs;
            /// ApplyServiceDetails reverses both.
            /// </summary>
            internal void ShowProgress()
            {
                homeFragment._progressBar.Visibility = ViewStates.Visible;
                homeFragment._imgUserLocation.Visibility = ViewStates.Gone;
            }

            /// <summary>
            /// Four cases: a new result (or no booking) that is serviced, a new result that is not
            /// serviced, the same result still serviced, and the same result not serviced. Only the
            /// first rebuilds fleet, car type, payment and tip from customer defaults; the "same
            /// result" cases keep whatever the user already chose.
            /// </summary>
            internal void ApplyServiceDetails(ServiceDetails details)
            {
                // Only the view toggles are posted to the UI thread; everything below runs on the
                // calling thread, so the posted block may run after CurBooking has been rebuilt
                // and then reads the new pickup.
                homeFragment.Activity?.RunOnUiThread(() =>
                {
                    homeFragment._progressBar.Visibility = ViewStates.Gone;
                    homeFragment._imgUserLocation.Visibility = ViewStates.Visible;
                    // Only after a camera move started by the location button: ride-pay is shown
                    // when the pickup lies inside home boundaries and the area is serviced, and
                    // hidden otherwise.
                    if (homeFragment._mapMoveByLocationButton)
                    {
                        (homeFragment.Activity as HomeActivity).ShowHideRidePayForUserLocation(
                            NordeRo.GlobalBooker.Models.GlobalBookerModel.Instance.IsHomeLocation(homeFragment.CurBooking
                                ?.Pickup
                                ?.Address?.GEOLocation) && details.IsServiced);
                    }
                });

                // Equals compares with the last stored result. A different result, or no booking
                // yet, rebuilds the booking from scratch; the same result keeps the current
                // booking with its fleet, destination and price and only swaps its pickup.
                if (!Equals(details, homeFragment._serviceDetails) || homeFragment.CurBooking == null)
                {
                    homeFragment._serviceDetails = details;
                    homeFragment.CurBooking = null;

                    if (details.IsServiced)
                    {
                        homeFragment._llServicedAreaBookingOptions.Visibility = ViewStates.Visible;
                        homeFragment._llNonServicedAreaBookingOptions.Visibility = ViewStates.Gone;
                        homeFragment._checkNearbyCars = true;
                        // Enables nearby-car checking before posting the nearby-car runnable to
                        // its handler.
                        homeFragment._nearbyCarHandler.Post(homeFragment._nearbyCarRunnable);
                        homeFragment._serviceFailureMessage = string.Empty;
                        // Cleared here so that a roaming pickup, which never looks up a default
                        // tip below, does not keep one from an earlier home booking.
                        homeFragment.DefaultTip = null;
                        // _bookingAddress is either a plain Address, wrapped here in a new
                        // BookingLocation of type Address, or a BookingLocation used as it is. The
                        // test is on the exact type, so a subclass of Address takes the second
                        // branch.
                        BookingLocation pickup = homeFragment._bookingAddress.GetType() == typeof(Address)
                            ? new BookingLocation()
                            {
                                Address = homeFragment._bookingAddress as Address,
                                AddressType = LocationAddressType.Address
                            }
                            : homeFragment._bookingAddress as BookingLocation;
                        // The selected remark is cloned so the pickup does not share the object
                        // held in _selectedRemark.
                        if (homeFragment._selectedRemark != null)
                            pickup.Remark = homeFragment._selectedRemark?.Clone() as NameIdentifierPair;
                        homeFragment.CurBooking = new BookingDetails()
                        {
                            Pickup = pickup,
                            RequestedDateType = BookingDateType.NextAvailable
                        };
                        homeFragment.UpdateTimeZone();
                        // Whether the pickup is inside home boundaries picks the remarks, the home
                        // or roaming defaults and the home or roaming host configuration.
                        var isInHomeBoundaries = model.IsHomeLocation(homeFragment.CurBooking.Pickup?.Address?.GEOLocation);
                        homeFragment.SetRemarks(isInHomeBoundaries);
                        var customerDefault = isInHomeBoundaries
                            ? model.HomeBookingDefaults
                            : model.RoamingBookingDefaults;
                        // With no defaults for this side, nothing more happens: buttons keep their
                        // state and the callback is not called.
                        if (customerDefault != null)
                        {
                            homeFragment._hostConfiguration = isInHomeBoundaries
                                ? model.HostConfigurationHome
                                : model.HostConfigurationRoaming;
                            FleetDetails defaultFleet = null;
                            CarType defaultCarType = null;
                            // Active fleets are those of the host configuration that the service
                            // result lists for this area; null or empty leads to the else branch,
                            // which disables the buttons and reports false.
                            var fleetDetails = homeFragment._serviceDetails.GetActiveFleetsForArea(homeFragment._hostConfiguration.Fleets);
                            if (fleetDetails?.Count > 0)
                            {
                                // First choice is the area fleet whose identifier ordinally equals
                                // the default FleetID, then its car type matching CarTypeID. If
                                // either is missing, the first area fleet and its DefaultCarType
                                // are used. Example: defaults F2/C5, area fleets [F1, F3] gives no
                                // match, so F1 with F1's default car type.
                                defaultFleet = fleetDetails?.FirstOrDefault(af =>
                                    string.CompareOrdinal(af.Identifier, customerDefault?.FleetID) == 0);
                                if (defaultFleet != null)
                                {
                                    defaultCarType = defaultFleet?.CarTypes?.FirstOrDefault(ct =>
                                        string.CompareOrdinal(ct.Identifier, customerDefault?.CarTypeID) == 0);
                                }

                                if (defaultCarType == null)
                                {
                                    defaultFleet = fleetDetails[0];
                                    defaultCarType = defaultFleet?.DefaultCarType;
                                    // The customer's default fleet and car type are looked up in
                                    // the whole host configuration, not just this area, only to
                                    // get the car type name for the dialog; with no name found, no
                                    // dialog is shown.
                                    var fleetDefault = homeFragment._hostConfiguration.GetFleet(customerDefault?.FleetID);
                                    var carTypeDefault = fleetDefault?.FindCarType(customerDefault?.CarTypeID);
                                    if (!string.IsNullOrWhiteSpace(carTypeDefault?.Name))
                                    {
                                        var title = homeFragment.Resources.GetString(Resource.String.car_type);
                                        var message = string.Format(homeFragment.Resources.GetString(Resource.String.default_car_type_not_in_area), carTypeDefault?.Name, defaultCarType?.Name);
                                        // The first button does nothing. The second clones the
                                        // customer defaults, puts the fallback car type and fleet
                                        // identifiers in, and saves them through ChangeDefaults
                                        // for home or roaming, ignoring the result. The dialog
                                        // does not block: the booking continues below with the
                                        // fallback fleet and car type either way.
                                        var dialog = new LORRIRIAAlertDialogWithTwoButtons(title, message, homeFragment.Resources.GetString(Resource.String.ok), homeFragment.Resources.GetString(Resource.String.ok_and_update_default), () =>
                                        {

                                        }, () =>
                                        {
                                            var updatedDefaults = customerDefault?.Clone() as CustomerBookingDefaults;
                                            updatedDefaults.CarTypeID = defaultCarType?.Identifier?.Clone() as string;
                                            updatedDefaults.FleetID = defaultFleet?.Identifier?.Clone() as string;
                                            GlobalBookerModel.Instance.ChangeDefaults(updatedDefaults, null, isInHomeBoundaries, s =>
                                            {

                                            });
                                        });
                                        dialog.Show(homeFragment.ParentFragmentManager, "Non Matching Car Type");
                                    }
                                }
                                // The chosen fleet and car type go onto the new booking before
                                // payment and tip are worked out from that fleet.
                                homeFragment.SetBookingFleetAndCarType(defaultFleet, defaultCarType, false);
                                // Payment comes from the chosen fleet's settings: the customer's
                                // default method if that fleet accepts it, else the fleet's
                                // default method, else the booking keeps its initial value.
                                // Example: default Cash, fleet accepts only Card with default
                                // Card, so Card.
                                var fleetSetting = homeFragment._serviceDetails?.FleetSettings?.FirstOrDefault(fs =>
                                    string.CompareOrdinal(fs.Identifier, defaultFleet?.Identifier) == 0);
                                var matchesPaymentMethod = fleetSetting?.PaymentMethods?.Any(pm =>
                                                               pm == customerDefault?.PaymentMethod) == true;
                                if (matchesPaymentMethod)
                                {
                                    homeFragment.CurBooking.PaymentMethod = (BookingPaymentMethod)customerDefault?.PaymentMethod;
                                }
                                else if (fleetSetting != null)
                                {
                                    homeFragment.CurBooking.PaymentMethod =
                                        (BookingPaymentMethod)fleetSetting?.DefaultPaymentMethod;
                                }

                                // A default tip is looked up only for home bookings whose defaults
                                // name a TipID; if the area's tips lack that identifier,
                                // DefaultTip stays null.
                                if (isInHomeBoundaries && !string.IsNullOrWhiteSpace(customerDefault?.TipID))
                                {
                                    homeFragment.DefaultTip = homeFragment._serviceDetails?.Tips?.FirstOrDefault(t =>
                                        string.CompareOrdinal(t?.Identifier, customerDefault?.TipID) == 0);
                                }

                                // The default tip is attached to the booking only for card
                                // payments; for other methods it is kept in DefaultTip but the
                                // booking has no tip.
                                if (homeFragment.CurBooking.PaymentMethod == NordeRo.GlobalBooker.Models.BookingPaymentMethod.Card)
                                {
                                    if (homeFragment.DefaultTip is not null)
                                    {
                                        homeFragment.CurBooking.Tip = homeFragment.DefaultTip;
                                    }
                                }



                                // Buttons are enabled and the callback told true only once a
                                // fleet, car type and payment method have been set.
                                homeFragment.EnableDisableButtons(true);
                                callbackAction?.Invoke(homeFragment.CurBooking, null, true);
                            }
                            else
                            {
                                homeFragment.EnableDisableButtons(false);
                                callbackAction?.Invoke(homeFragment.CurBooking, null, false);
                            }
                        }
                    }
                    else
                    {
                        // Not serviced: the non-serviced options are shown, nearby-car checking is
                        // turned off and remarks are cleared. The new booking carries only the
                        // pickup, with no fleet, car type or payment, and the area's failure
                        // message is passed to the callback.
                        homeFragment._llServicedAreaBookingOptions.Visibility = ViewStates.Gone;
                        homeFragment._llNonServicedAreaBookingOptions.Visibility = ViewStates.Visible;
                        homeFragment._checkNearbyCars = false;
                        homeFragment._remarks = null;
                        BookingLocation pickup = homeFragment._bookingAddress.GetType() == typeof(Address)
                            ? new BookingLocation()
                            {
                                Address = homeFragment._bookingAddress as Address,
                                AddressType = LocationAddressType.Address
                            }
                            : homeFragment._bookingAddress as BookingLocation;
                        if (homeFragment._selectedRemark != null)
                            pickup.Remark = homeFragment._selectedRemark?.Clone() as NameIdentifierPair;
                        homeFragment.CurBooking = new BookingDetails()
                        {
                            Pickup = pickup,
                            RequestedDateType = BookingDateType.NextAvailable
                        };
                        homeFragment.EnableDisableButtons(false);
                        callbackAction?.Invoke(homeFragment.CurBooking, details.ServiceFailureMessage, false);
                    }
                }
                else
                {
                    //Still service is available
                    if (details?.IsServiced ?? false)
                    {
                        // Same result, still serviced: only the pickup is replaced, so fleet, car
                        // type, payment, tip and destination survive a small map move.
                        homeFragment._llServicedAreaBookingOptions.Visibility = ViewStates.Visible;
                        homeFragment._llNonServicedAreaBookingOptions.Visibility = ViewStates.Gone;
                        homeFragment._checkNearbyCars = true;
                        homeFragment._nearbyCarHandler.Post(homeFragment._nearbyCarRunnable);
                        homeFragment._serviceFailureMessage = string.Empty;
                        BookingLocation pickup = homeFragment._bookingAddress.GetType() == typeof(Address)
                            ? new BookingLocation()
                            {
                                Address = homeFragment._bookingAddress as Address,
                                AddressType = LocationAddressType.Address
                            }
                            : homeFragment._bookingAddress as BookingLocation;
                        if (homeFragment._selectedRemark != null) pickup.Remark = homeFragment._selectedRemark.Clone() as NameIdentifierPair;
                        homeFragment.CurBooking.Pickup = pickup;
                        homeFragment.EnableDisableButtons(true);

                        // A new estimate is requested only when the booking already has a
                        // destination whose location is valid; a missing destination makes the
                        // comparison false.
                        if (homeFragment.CurBooking.Destination?.Address?.GEOLocation?.IsValidLocation() == true)
                            homeFragment.UpdateEstimate(null);
                        callbackAction?.Invoke(homeFragment.CurBooking, null, true);
                    }
                    else
                    {
                        // Same result, not serviced: the tip and fixed price are cleared so they
                        // are not carried into a booking that cannot be made, and the pickup is
                        // refreshed as in the serviced case.
                        homeFragment._llServicedAreaBookingOptions.Visibility = ViewStates.Gone;
                        homeFragment._llNonServicedAreaBookingOptions.Visibility = ViewStates.Visible;

                        homeFragment._checkNearbyCars = false;
                        homeFragment._remarks = null;
                        if (homeFragment.CurBooking != null)
                        {
                            homeFragment.CurBooking.Tip = null;
                            homeFragment.CurBooking.FixedPriceEnabled = false;
                            BookingLocation pickup = homeFragment._bookingAddress.GetType() == typeof(Address)
                                ? new BookingLocation()
                                {
                                    Address = homeFragment._bookingAddress as Address,
                                    AddressType = LocationAddressType.Address
                                }
                                : homeFragment._bookingAddress as BookingLocation;
                            if (homeFragment._selectedRemark != null)
                                pickup.Remark = homeFragment._selectedRemark?.Clone() as NameIdentifierPair;
                            homeFragment.CurBooking.Pickup = pickup;
                        }

                        homeFragment.EnableDisableButtons(false);
                        callbackAction?.Invoke(homeFragment.CurBooking, null, false);
                    }
                }
            }
        }

        /// <summary>
        /// Pairs a service result with the handler whose fragment it updates; Apply touches views,
        /// so it has to run on the UI thread.
        /// </summary>
        private sealed class ServiceDetailsUiUpdate
        {
            public ServiceDetails details;

            public HomeFragment.ServiceDetailsHandler handler;

            public ServiceDetailsUiUpdate()
            {
            }

            /// <summary>
            /// Same UI update as the one posted from ApplyServiceDetails: hides the progress bar and,
            /// after a move made with the location button, shows or hides ride-pay for the pickup.
            /// </summary>
            internal void Apply()
            {
                handler.homeFragment._progressBar.Visibility = ViewStates.Gone;
                handler.homeFragment._imgUserLocation.Visibility = ViewStates.Visible;
                if (handler.homeFragment._mapMoveByLocationButton)
                {
                    (handler.homeFragment.Activity as HomeActivity).ShowHideRidePayForUserLocation(
                        NordeRo.GlobalBooker.Models.GlobalBookerModel.Instance.IsHomeLocation(handler.homeFragment.CurBooking
                            ?.Pickup
                            ?.Address?.GEOLocation) && details.IsServiced);
                }
            }
        }

        /// <summary>
        /// Predicates that compare items with the customer's defaults. String checks use
        /// CompareOrdinal, which is case-sensitive and culture-independent.
        /// </summary>
        private sealed class CustomerDefaultsMatch
        {
            public CustomerBookingDefaults customerDefault;

            /// <summary>
            /// Chooses whether SaveAsDefaults writes the home or the roaming defaults.
            /// </summary>
            public bool isInHomeBoundaries;

            public CustomerDefaultsMatch()
            {
            }

            /// <summary>
            /// With customerDefault null the FleetID is null, and CompareOrdinal returns 0 only for
            /// a fleet whose identifier is also null.
            /// </summary>
            internal bool MatchesFleet(FleetDetails af) => string.CompareOrdinal(af.Identifier, customerDefault?.FleetID) == 0;

            internal bool MatchesCarType(CarType ct) => string.CompareOrdinal(ct.Identifier, customerDefault?.CarTypeID) == 0;

            /// <summary>
            /// A nullable comparison: with no defaults this is false for every payment method.
            /// </summary>
            internal bool MatchesPaymentMethod(BookingPaymentMethod pm) => pm == customerDefault?.PaymentMethod;

            /// <summary>
            /// t?.Identifier lets a null tip entry be compared without throwing.
            /// </summary>
            internal bool MatchesTip(TipInfo t) => string.CompareOrdinal(t?.Identifier, customerDefault?.TipID) == 0;
        }

        /// <summary>
        /// Holds the fallback fleet and car type chosen when the customer's defaults are not
        /// offered in the area, and saves them as new defaults.
        /// </summary>
        private sealed class ReplacementDefaults
        {
            public CarType defaultCarType;

            public FleetDetails defaultFleet;

            public HomeFragment.CustomerDefaultsMatch defaults;

            public ReplacementDefaults()
            {
            }

            internal void SaveAsDefaults()
            {
                // The defaults are cloned so the object held in customerDefault is left unchanged;
                // only the car type and fleet identifiers differ in what is saved.
                CustomerBookingDefaults updatedDefaults = defaults.customerDefault?.Clone() as CustomerBookingDefaults;
                updatedDefaults.CarTypeID = defaultCarType?.Identifier?.Clone() as string;
                updatedDefaults.FleetID = defaultFleet?.Identifier?.Clone() as string;
                GlobalBookerModel.Instance.ChangeDefaults(updatedDefaults, null, defaults.isInHomeBoundaries,
                    s => { });
            }

            /// <summary>
            /// Selects the fleet service settings that belong to the fallback fleet.
            /// </summary>
            internal bool MatchesDefaultFleet(FleetServiceSettings fs) => string.CompareOrdinal(fs.Identifier, defaultFleet?.Identifier) == 0;
        }

        /// <summary>
        /// Applies a nearby-vehicles response to the ETA label and to the vehicle markers on the
        /// map.
        /// </summary>
        private sealed class NearbyVehiclesUpdate
        {
            public GetNearbyVehiclesResponseData data;

            public HomeFragment homeFragment;

            public NearbyVehiclesUpdate()
            {
            }

            internal void Apply()
            {
                homeFragment._etaProgressBar.Visibility = ViewStates.Gone;
                // The cast drops any fraction and values below 1 are raised to 1, so a nearest
                // vehicle 0.4 minutes away shows as 1 minute and 7.9 minutes as 7.
                homeFragment._eta = (int)data.NearestVehicleInMinutes;
                if (homeFragment._eta < 1)
                    homeFragment._eta = 1;
                homeFragment._lblEtaMins.SetText(homeFragment.EtaDescription(homeFragment._eta),
                    TextView.BufferType.Spannable);
                homeFragment._lblEtaMins.Visibility = ViewStates.Visible;

                // With no vehicle list the whole map is cleared, not just the vehicle markers, and
                // the marker dictionary is emptied to match it.
                if (data?.Vehicles == null)
                {
                    homeFragment._map?.Clear();
                    homeFragment._vehicleMarkers?.Clear();
                }
                else
                {
                    // The full list goes to UpdateNearByVehicles first; the loop then moves each
                    // vehicle that already has a marker under its identifier and adds a marker for
                    // each vehicle that does not.
                    homeFragment.UpdateNearByVehicles(data.Vehicles);

                    if (data?.Vehicles?.Count > 0)
                    {
                        foreach (var vehicle in data.Vehicles)
                        {
                            if (homeFragment._vehicleMarkers?.Count > 0 &&
                                homeFragment._vehicleMarkers?.ContainsKey(vehicle.Identifier) == true)
                                homeFragment.UpdateVehicleOnMap((double)vehicle?.GEOLocation?.Latitude,
                                    (double)vehicle?.GEOLocation?.Longitude, homeFragment._vehicleMarkers[vehicle.Identifier]);
                            else
                                homeFragment.AddVehicleMarkerToMap((double)vehicle?.GEOLocation?.Latitude,
                                    (double)vehicle?.GEOLocation?.Longitude, vehicle?.Identifier);
                        }
                    }
                }
            }
        }

        private sealed partial class DestinationSelection
        {
            public HomeFragment homeFragment;

            /// <summary>
            /// Decides in OnEstimate whether a result leads to a quote prompt and which error title
            /// is used.
            /// </summary>
            public FleetDetails fleet;

            /// <summary>
            /// Passed to the quote sheet as its tip text.
            /// </summary>
            public string tipString;

            public bool buttonPressed;

            public Action<ServiceEstimateResponseData> cdx;

            public Action cdy;

            public Action<BookingLocation, AddressSelectionFragment> cdz;

            public Action<AddressSelectionFragment> cea;

            public Action<bool> ceb;

            public DestinationSelection()
            {
            }

            /// <summary>
            /// Resets the estimate and cancels any outstanding estimate request for the old
            /// destination, then opens the address picker. The roaming geocoder is used only when
            /// roaming is enabled and the pickup is outside home boundaries; in every other case
            /// the home geocoder is used.
            /// </summary>
            internal void OpenDestinationSelection()
            {
                var isInHomeBoundaries =
                    NordeRo.GlobalBooker.Models.GlobalBookerModel.Instance.IsHomeLocation(homeFragment.CurBooking?.Pickup
                        ?.Address?.GEOLocation);
                // The map centre, not the device position, is handed to the picker as the current
                // location.
                var currentLocation = new GEOLocation(homeFragment._map?.CameraPosition?.Target);

                bool isRoamingEnabled =
                    GlobalBookerModel.Instance.AppConfiguration?.RoamingEnabled ?? false;
                homeFragment.ResetEstimate();
                homeFragment._estimateRequest?.Cancel();
                FragmentsManager.Instance.AddFragment(homeFragment.Activity as AppCompatActivity,
                    Resource.Id.frameContainer,
                    new AddressSelectionFragment(currentLocation, homeFragment.CurBooking?.Destination, false, false,
                        isRoamingEnabled ? isInHomeBoundaries ? homeFragment._homeGeocodeService : homeFragment._roamingGeocodeService : homeFragment._homeGeocodeService,
                        OnDestinationSelected, OnDestinationBack, !homeFragment.IsHomeBooking()), false, null, false);
            }

            /// <summary>
            /// With a booking present, the estimate is reset and the price set back to None before
            /// the destination changes, so no price from the old route remains. The picker is
            /// removed in every case, then the refresh is posted to the UI thread.
            /// </summary>
            internal void OnDestinationSelected(BookingLocation location, AddressSelectionFragment fragment)
            {
                if (homeFragment.CurBooking != null)
                {
                    homeFragment.ResetEstimate();
                    homeFragment.CurBooking.Price = new BookingPrice() { Type = BookingPriceType.None };
                    homeFragment.CurBooking.Destination = location;
                }

                FragmentsManager.Instance.RemoveFragment(homeFragment.Activity as AppCompatActivity, fragment, true,
                    true);
                homeFragment.Activity?.RunOnUiThread(RefreshAfterDestination);
            }

            /// <summary>
            /// The UI is updated first so it shows the new destination, then an estimate is
            /// requested with OnEstimate as its callback.
            /// </summary>
            internal void RefreshAfterDestination()
            {
                homeFragment.UpdateUI();
                homeFragment.UpdateEstimate(OnEstimate);
            }

            /// <summary>
            /// Success is judged by the estimate's string form being non-blank; null data counts as
            /// failure. On success a quote prompt appears only for quote-enabled fleets. On failure
            /// an error dialog appears, titled "quote" or "estimate" by the fleet's
            /// PriceQuoteEnabled.
            /// </summary>
            internal void OnEstimate(ServiceEstimateResponseData data)
            {
                var estimateState = new HomeFragment.EstimateReply();
                estimateState.selection = this;
                estimateState.data = data;
                if (!string.IsNullOrWhiteSpace(estimateState.data?.ToString()))
                {
                    if (fleet?.PriceQuoteEnabled ?? false)
                    {
                        var quoteState = new HomeFragment.QuotePrompt();
                        quoteState.estimate = estimateState;
                        // The quote title shows the estimate's string form inside the
                        // quote_for_trip text.
                        quoteState.title = string.Format(homeFragment.Resources.GetString(Resource.String.quote_for_trip), quoteState.estimate.data.ToString());
                        // The prompt is posted to the UI thread because the estimate callback may
                        // arrive on another thread.
                        homeFragment.Activity?.RunOnUiThread(quoteState.Show);
                    }
                }
                else
                {
                    if (fleet?.PriceQuoteEnabled ?? false)
                    {
                        var dialogFragment = new LORRIRIAAlertDialogFragment(homeFragment.Resources.GetString(Resource.String.quote), homeFragment.Resources.GetString(Resource.String.unable_to_estimate), null);
                        dialogFragment.Show(homeFragment.ParentFragmentManager, "Estimate Error Dialog");
                    }
                    else
                    {
                        var dialogFragment = new LORRIRIAAlertDialogFragment(homeFragment.Resources.GetString(Resource.String.estimate), homeFragment.Resources.GetString(Resource.String.unable_to_estimate), null);
                        dialogFragment.Show(homeFragment.ParentFragmentManager, "Estimate Error Dialog");
                    }
                }
            }

            /// <summary>
            /// Back from the destination picker closes only the picker.
            /// </summary>
            internal void OnDestinationBack(AddressSelectionFragment fragment)
            {
                FragmentsManager.Instance.RemoveFragment(homeFragment.Activity as AppCompatActivity, fragment, true, true);
            }
        }

        /// <summary>
        /// An estimate that came back for the destination prompt.
        /// </summary>
        private sealed class EstimateReply
        {
            /// <summary>
            /// The destination selection that asked for the estimate; gives QuotePrompt the
            /// fragment and the tip text.
            /// </summary>
            public DestinationSelection selection;

            /// <summary>
            /// The estimate response, used for the price amount and the currency.
            /// </summary>
            public ServiceEstimateResponseData data;
        }

        /// <summary>
        /// The quote prompt for an estimate.
        /// </summary>
        private sealed class QuotePrompt
        {
            /// <summary>
            /// The estimate being quoted, together with the selection that requested it.
            /// </summary>
            public EstimateReply estimate;

            /// <summary>
            /// Text shown at the top of the quote sheet.
            /// </summary>
            public string title;

            /// <summary>
            /// Accepting books at once at the quoted price, keeping the tip only when it was
            /// accepted with the tip.
            /// </summary>
            internal void Show()
            {
                HomeFragment fragment = estimate.selection.homeFragment;
                new AcceptQuoteAndBookBottomSheetDialogFragment(title, withTip =>
                {
                    // The quoted amount and currency are written before the book button is
                    // clicked, so the booking is sent with a Quote price.
                    fragment.CurBooking.Price = new BookingPrice() { Type = BookingPriceType.Quote, Amount = fragment.EstimateAmount(estimate.data) };
                    fragment.CurBooking.CurrencySymbol = estimate.data?.CurrencySymbol?.Clone() as string;
                    fragment.CurBooking.CurrencyCode = estimate.data?.CurrencyCode?.Clone() as string;
                    if (!withTip)
                        fragment.CurBooking.Tip = null;

                    // Booking goes through the normal book-now click handler rather than a direct
                    // call.
                    fragment._btnBookNow.PerformClick();
                }, fragment.Activity as AppCompatActivity, estimate.selection.tipString).Show(fragment.ParentFragmentManager, "Quote Dialog");
            }
        }
    }
}
