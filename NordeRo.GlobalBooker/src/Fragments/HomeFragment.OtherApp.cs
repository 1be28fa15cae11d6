/*
 * Handles the results of the home screen's dialogs, bottom sheets and search fragments, and its
 * booking button flow. Each handler writes its result into the shared CurBooking and then
 * refreshes Estimate, SelectedVehicle, the carousel adapter, the home buttons and the map. Pickup
 * and destination searches open a PlaceDetailFragment. When a place is confirmed, the handler
 * rebuilds the address, queues marker work in _markLocList and fetches rates on a background task.
 * OnClickAccepted checks the estimate and rates, then routes into quote dialogs or sheets that
 * usually finish by clicking _btnBookNow. The booking and reservation completions may ask for an
 * email before the confirm and detail fragments are shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using AndroidX.Fragment.App;
using AndroidX.AppCompat.App;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Content;
using Com.Google.Maps.Android.Utils.Geometry;
using Org.Json;
using AndroidX.AppCompat.Content.Res;
using GoogleMapsPlaces = Android.Gms.Maps.Model;
using Android.Runtime;
using Xamarin.Essentials;
using AndroidX.RecyclerView.Widget;
using Android.Graphics;
using AndroidX.CoordinatorLayout.Widget;
using Google.Android.Material.BottomSheet;
using XamarinExtensionMethods;
using Newtonsoft.Json;

using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.RequestData;
using NordeRo.GlobalBooker.ResponseData;
using NordeRo.GlobalBooker.APIServices;
using NordeRo.GlobalBooker.Fragments.BottomSheetDialogFragments;
using NordeRo.GlobalBooker.Fragments.BottomSheetDialogFragments.EstimateSheetDialogFragments;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.Utils;

using static NordeRo.Utils.Constants;

namespace NordeRo.GlobalBooker.Fragments
{
    public partial class HomeFragment : Fragment, IOnMapReadyCallback, GoogleMap.IOnCameraMoveListener, GoogleMap.IOnCameraIdleListener, GoogleMap.IOnMyLocationButtonClickListener, GoogleMap.IOnCameraMoveStartedListener, IBackButton
    {
        #region Override Methods

        /// <summary>
        /// A back press shows the activity's exit dialog rather than popping this fragment. When
        /// the fragment is detached, Activity is null, the cast gives null and the null-conditional
        /// call does nothing.
        /// </summary>
        public void OnBackPressed()
        {
            ((MainActivity)this.Activity)?.ShowExitDialog();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows the fare detail view for the current booking. The view is built from the Estimate
        /// field plus the pickup, vehicle type, service type, payment option and accessibility
        /// option. Its close action removes that same fragment without showing the default
        /// fragment.
        /// </summary>
        public void OnQuoteDone()
        {
            // The fee estimate is given a clone of CurBooking, not the live object. Nothing waits
            // for a result here, so the FareDetailFragment below gets whatever Estimate holds when
            // its constructor runs.
            EstimateBookingFees(CurBooking.Clone() as Booking);
            // The variable is declared before it is assigned so the close lambda can capture it.
            // When the lambda later runs, it reads the fragment instance assigned on the next
            // line.
            FareDetailFragment detailFragment = null;
            detailFragment =
                new FareDetailFragment(Estimate,
                                CurBooking?.Pickup,
                                SelectedVehicle?.VehicleType,
                                CurBooking?.ServiceType,
                                PaymentOption,
                                CurBooking?.AccessibilityOption,
                                () =>
                                    FragmentsManager.Instance.RemoveFragment((AppCompatActivity)this.Activity, detailFragment, true, true));

            // Adds the fare view to frameContainer. The same call and arguments are used for every
            // overlay fragment this handler code adds.
            FragmentsManager.Instance.AddFragment((AppCompatActivity)this.Activity, Resource.Id.frameContainer, detailFragment, true, null, false);
        }

        /// <summary>
        /// Does the same work as OnQuoteDone: it re-estimates fees on a clone and shows a
        /// FareDetailFragment that removes itself on close. Estimate must not be null on entry,
        /// because its ToString is called while the title is formatted.
        /// </summary>
        public void OnFareDone()
        {
            string title = string.Format(Resources.GetString(Resource.String.quote_for_trip),
                                                Estimate.ToString());

            EstimateBookingFees(CurBooking.Clone() as Booking);
            FareDetailFragment detailFragment = null;
            detailFragment =
                new FareDetailFragment(Estimate,
                                CurBooking?.Pickup,
                                SelectedVehicle?.VehicleType,
                                CurBooking?.ServiceType,
                                PaymentOption,
                                CurBooking?.AccessibilityOption,
                                () =>
                                    FragmentsManager.Instance.RemoveFragment((AppCompatActivity)this.Activity, detailFragment, true, true));

            FragmentsManager.Instance.AddFragment((AppCompatActivity)this.Activity, Resource.Id.frameContainer, detailFragment, true, null, false);
        }

        /// <summary>
        /// Asks for a fresh service estimate and acts only inside the callback. Nothing happens
        /// unless the response is non-null and the given fleet has PriceQuoteEnabled. When
        /// buttonPressed is true, the quote is offered in a tip sheet. Otherwise the quote is
        /// applied at once with no tip and the booking continues.
        /// </summary>
        public void OnAsapComplete(bool buttonPressed, FleetDetails fleet)
        {
            void Callback(ServiceEstimateResponseData data)
            {
                // The parameter already has this type, so the cast does not change the value. The
                // null check below is the only guard on the response.
                ServiceEstimateResponseData estimateResponseData = (ServiceEstimateResponseData)data;

                if (estimateResponseData != null)
                {
                    // A null fleet counts as quoting disabled, so CurBooking stays as it was and
                    // no click is performed.
                    if (fleet?.PriceQuoteEnabled ?? false)
                    {
                        if (buttonPressed)
                        {
                            string title = string.Format(Resources.GetString(Resource.String.quote_for_trip),
                                                                estimateResponseData.ToString());

                            ((Activity)this.Activity)?.RunOnUiThread(() =>
                            {
                                // Runs when the user closes the quote sheet. includeTip reports
                                // whether the tip stays on the booking.
                                void OnTipSheetComplete(bool includeTip)
                                {
                                    // The quote price comes from this response, not from the
                                    // Estimate field. It is narrowed to float, and the type is
                                    // marked Quote.
                                    CurBooking.Price = new BookingPrice()
                                    {
                                        Type = BookingPriceType.Quote,
                                        Amount = (float)EstimateAmount(estimateResponseData)
                                    };

                                    // Currency symbol and code are copied from the same response.
                                    // The null-conditionals leave them null when the response has
                                    // no currency data.
                                    CurBooking.CurrencySymbol = estimateResponseData?.CurrencySymbol?.Clone() as string;
                                    CurBooking.CurrencyCode = estimateResponseData?.CurrencyCode?.Clone() as string;

                                    // The tip is removed only when the user declines it. The
                                    // adapter is then told to redraw, so the carousel cards stop
                                    // showing the tip.
                                    if (!includeTip)
                                    {
                                        CurBooking.Tip = null;
                                        _carousalCardAdapter?.NotifyDataSetChanged();
                                    }

                                    // Fires the book-now button's click listener. The flow carries
                                    // on with the price and currency now stored on CurBooking.
                                    _btnBookNow.PerformClick();
                                }

                                // The sheet gets the formatted quote title, the completion
                                // callback above, the host activity and the current tipString.
                                AcceptQuoteAndBookBottomSheetDialogFragment dialogFragment =
                                        new AcceptQuoteAndBookBottomSheetDialogFragment(title, OnTipSheetComplete, (Activity as AppCompatActivity), tipString);

                                // The sheet is shown on the parent fragment manager under the tag
                                // "Quote Dialog".
                                dialogFragment.Show(ParentFragmentManager, "Quote Dialog");
                            });
                        }
                        else
                        {

                            // With no button press there is no sheet to ask about the tip. The
                            // same quote price and currency are written, the tip is always
                            // cleared, and booking continues at once.
                            CurBooking.Price = new BookingPrice()
                            {
                                Type = BookingPriceType.Quote,
                                Amount = (float)EstimateAmount(estimateResponseData)
                            };

                            CurBooking.CurrencySymbol = estimateResponseData?.CurrencySymbol?.Clone() as string;
                            CurBooking.CurrencyCode = estimateResponseData?.CurrencyCode?.Clone() as string;
                            CurBooking.Tip = null;

                            _btnBookNow.PerformClick();
                        }

                    }
                }
            }

            // GetEstimate receives the local callback. Only the button-pressed path moves its UI
            // work onto the UI thread.
            GetEstimate(Callback);
        }

        /// <summary>
        /// A new service type clears the tip and the current Estimate, because both depend on the
        /// service. SetButtonState with updateText then redraws the button label.
        /// </summary>
        public void OnServiceTypeComplete(ServiceType serviceType)
        {
            CurBooking.ServiceType = serviceType;
            CurBooking.Tip = null;
            Estimate = null;

            SetButtonState(updateText: true);
        }

        /// <summary>
        /// Only the pickup time changes. Estimate is kept, and the button label is refreshed.
        /// </summary>
        public void OnPickupTimeComplete(DateTime time)
        {
            CurBooking.DateTime = time;

            SetButtonState(updateText: true);
        }

        /// <summary>
        /// A clone of the passenger is stored, so later edits to the dialog's object do not reach
        /// the booking. The label shows the full name, or "Your Info" when FullName is null.
        /// </summary>
        public void OnGuestDetailComplete(BookingPassenger passenger)
        {
            CurBooking.Pickup.Passenger = passenger.Clone() as BookingPassenger;

            _tvGuestInfo.Text = passenger?.FullName ?? "Your Info";
        }

        /// <summary>
        /// Stores the return time only. No estimate, button or card refresh follows.
        /// </summary>
        public void OnReturnTimeComplete(DateTime time)
        {
            CurBooking.ReturnTime = time;
        }

        /// <summary>
        /// Applies a chosen fleet account, then compares FleetAccountsEnabled before and after. If
        /// the flag flipped, the estimate is reset and the screen switches between the address
        /// selection fragment (accounts on) and the home options layout (accounts off). Either
        /// switch may recentre the pickup after 500 ms. If the flag did not change, only the fleet
        /// info, the carousel cards and the home buttons are refreshed.
        /// </summary>
        public void OnAccountComplete(FleetServiceSettings account, Android.Views.Animations.Animation anim = null)
        {
            bool flag = CurBooking.FleetAccountsEnabled;

            // A null settings object, or one with no Account, keeps the booking's existing account
            // instead of clearing it.
            CurBooking.Account = (account?.Account?.Clone() as BookingAccount) ?? CurBooking.Account;
            // account.Fleet must be non-null whenever account is. Its Identifier is passed
            // straight to FarmOutFleet.
            if (account != null) CurBooking.FarmOutFleet(account.Fleet.Identifier);

            // The branch is entered only on a change, for example false before and true after
            // FarmOutFleet. Selecting another account of the same kind goes to the else branch at
            // 254.
            if(flag != CurBooking.FleetAccountsEnabled)
            {
                Estimate = null;
                SetButtonState(updateText: true);
                _carousalCardAdapter?.NotifyDataSetChanged();

                if(CurBooking.FleetAccountsEnabled)
                {
                    // The address selection fragment is loaded lazily. The next two lines
                    // dereference _addressSelectionFragment, so it must exist by then.
                    if (_addressSelectionFragment == null)
                        LoadAddressSelection();

                    _addressSelectionFragment.ServiceSettings = account;
                    _addressSelectionFragment.UpdateSettings();

                    // The pickup is recentred when there is no stored pickup address, when the
                    // user has not moved the location (CurentLocationChanged is false), or when
                    // the account uses pickup zones.
                    if (GlobalStorage.PickupAddress == null || !CurentLocationChanged || account.PickupZoneEnabled)
                    {
                        // The update is posted with a 500 ms delay. UpdateToCurrentLocation(true,
                        // ...) hands the found location to the callback, which writes it into
                        // GlobalStorage.PickupAddress.
                        _handler.PostDelayed(() => UpdateToCurrentLocation(true, (loc) => {
                            GlobalStorage.PickupAddress.Location = loc;
                            // For a pickup-zone account, the address line and the fragment's text
                            // both show the favourite-airport title resource.
                            if (account.PickupZoneEnabled)
                            {
                                GlobalStorage.PickupAddress.AddressLine1 = Resources.GetString(Resource.String.title_favorite_airport);
                                _addressSelectionFragment.locationText.Text = Resources.GetString(Resource.String.title_favorite_airport);
                            }
                            else
                            {
                                // Otherwise the address line and the visible text are cleared,
                                // leaving only the new location set.
                                GlobalStorage.PickupAddress.AddressLine1 = null;
                                _addressSelectionFragment.locationText.Text = null;
                            }
                                
                            // The map is redrawn after the address fields are written, so it
                            // reflects the final pickup.
                            UpdateMapState(true);

                        }), 500);
                    }

                    // The fragment is added now. The posted update runs about 500 ms later and
                    // writes into its locationText.
                    AddAddressSelectionFragment(true);
                }
                else
                {
                    // Leaving account mode removes the address selection fragment only if it
                    // exists, then refreshes payment details for the non-account booking.
                    if (_addressSelectionFragment != null)
                        RemoveAddressSelectionFragment();

                    UpdatePaymentDetails();

                    // The pickup is recentred only when the booking has no pickup address. An
                    // address already entered is kept.
                    if (CurBooking.Pickup.Address.IsNull())
                    {
                        _handler.PostDelayed(() => UpdateToCurrentLocation(true, (loc) => {
                            GlobalStorage.PickupAddress.Location = loc;
                            GlobalStorage.PickupAddress.AddressLine1 = null;

                            UpdateMapState(true);
                        }), 500);
                    }

                    // The home options layout replaces the address selection view in this mode.
                    AddHomeOptionsLayout(true);
                }
            }
            else
            {
                // Same account mode as before: no estimate reset or fragment swap, only the fleet
                // info, carousel cards and home button state are refreshed.
                UpdateFleetInfo();
                RecreateCarousalCards();
                SetHomeButtonsState();
            }
        }

        /// <summary>
        /// Stores the passenger count as given. No range check is made here.
        /// </summary>
        public void OnPaxComplete(int pax)
        {
            CurBooking.Pickup.NumPassengers = pax;
        }

        /// <summary>
        /// notes must not be null, since Clone is called on it. string.Clone returns the same
        /// instance, so the booking holds the caller's string.
        /// </summary>
        public void OnNotesComplete(string notes)
        {
            CurBooking.Pickup.Notes = notes.Clone() as string;
        }

        /// <summary>
        /// Copies a clone of the payment and the co-payment method from the edited booking. Payment
        /// affects pricing, so Estimate is reset, the button label redrawn and the cards redrawn.
        /// </summary>
        public void OnPaymentComplete(Booking booking)
        {
            CurBooking.Payment = booking.Payment?.Clone() as BookingPayment;
            CurBooking.CoPaymentMethod = booking.CoPaymentMethod;
            
            UpdatePaymentDetails();

            Estimate = null;
            SetButtonState(updateText: true);
            _carousalCardAdapter?.NotifyDataSetChanged();
        }

        /// <summary>
        /// No booking field is set here. The cards and home buttons are rebuilt, and SetButtonState
        /// runs without updateText, so the label text is not redrawn.
        /// </summary>
        public void OnChildSeatComplete()
        {
            RecreateCarousalCards();
            SetHomeButtonsState();
            SetButtonState();
        }

        /// <summary>
        /// Stores the chosen vehicle class, then redraws the cards, the button label and the home
        /// buttons. Estimate is left as it was.
        /// </summary>
        public void OnVehicleClassComplete(VehicleType vehicleType)
        {
            SelectedVehicle = vehicleType;
            _carousalCardAdapter?.NotifyDataSetChanged();
            SetButtonState(updateText: true);
            SetHomeButtonsState();
        }

        /// <summary>
        /// Resets the screen to a new booking. It cancels pending estimate-time tasks, drops the
        /// registered service-estimate handler and removes the booking details and trip summary
        /// fragments. Then it follows either the account path or the default path, and finally
        /// recomputes _hasPickupAddress and resets the trip details.
        /// </summary>
        public void OnClearBooking(object sender, EventArgs args)
        {
            _hasrecentlyperformPickupSearch = false;

            // This booking is built from possiblefleetDetails and GlobalFleetDetails. The
            // non-account path at 362 replaces it with one built only from DefaultFleetDetails.
            CurBooking = new Booking(possiblefleetDetails, GlobalStorage.GlobalFleetDetails);
            Estimate = null;
            SelectedVehicle = null;
            PaymentSelection = null;

            // Each pending estimate-time task is cancelled before the dictionary is emptied. Clear
            // is called without a null check, so EstimateTimeTasks must not be null.
            EstimateTimeTasks?.Values.ForEach(estimateTime => estimateTime?.Cancel());
            EstimateTimeTasks.Clear();

            // Removes whatever handler is stored under the "ServiceEstimateRequestID" key, if
            // there is one. The removed value is discarded.
            ResponseHandlers.TryRemove("ServiceEstimateRequestID", out _);

            // The trip summary is found by asking which fragment sits in frameContainer. Any other
            // fragment type there gives null and is left alone.
            TripSummaryFragment summaryFragment =
                FragmentManager.FindFragmentById(Resource.Id.frameContainer) as TripSummaryFragment;


            if (_bookingDetailsFragment != null)
                FragmentsManager.Instance.RemoveFragment((AppCompatActivity)this.Activity, _bookingDetailsFragment, false, true);

            if (summaryFragment != null)
                FragmentsManager.Instance.RemoveFragment((AppCompatActivity)this.Activity, summaryFragment, false, true);

            // The home options layout is restored before the current-location fragment is removed.
            AddHomeOptionsLayout(true);
            FragmentsManager.Instance.RemoveCurrentLocationFragment((AppCompatActivity)this.Activity);

            // Checks the flag on the booking created at 301, which was built with
            // possiblefleetDetails.
            if (CurBooking.FleetAccountsEnabled)
            {
                // The address selection fragment is removed here and added back at 351, so it
                // starts from a fresh state.
                RemoveAddressSelectionFragment();

                _handler.PostDelayed(() => UpdateToCurrentLocation(true, (loc) => {
                    GlobalStorage.PickupAddress.Location = loc;

                    if (CurBooking.Account?.ExternallyVerified ?? false)
                    {
                        GlobalStorage.PickupAddress.AddressLine1 = Resources.GetString(Resource.String.title_favorite_airport);
                        _addressSelectionFragment.locationText.Text = Resources.GetString(Resource.String.title_favorite_airport);
                    }
                    else
                    {
                        GlobalStorage.PickupAddress.AddressLine1 = null;
                        _addressSelectionFragment.locationText.Text = null;
                    }

                    UpdateMapState(true);

                }), 500);

                // The account path copies a clone of the global passenger and picks the first
                // booking account of possiblefleetDetails. That is null when the fleet or its list
                // is missing.
                CurBooking.Passenger = GlobalStorage.Passenger?.Clone() as BookingPassenger;
                CurBooking.Account = possiblefleetDetails?.BookingAccounts?.FirstOrDefault();

                // FarmOutFleet is called only when an account was found.
                if (CurBooking.Account != null) CurBooking.FarmOutFleet(possiblefleetDetails?.Identifier);

                AddAddressSelectionFragment(true);
            }
            else
            {
                // The recentre flag is true only when the current time zone id matches the default
                // fleet's time zone and the last location is older than the minimum. For example,
                // a fix taken 10 minutes ago with a 5-minute minimum gives true. The expression is
                // evaluated when the posted action runs.
                _handler.PostDelayed(() => UpdateToCurrentLocation((NordeRo.GlobalBooker.MainActivity._curTimeZone.Id.CompareTo(
                    GlobalStorage.DefaultFleetDetails.TimeZoneIdentifier) == 0) &&
                            (Calendar.Instance.Now.Subtract(GlobalStorage.LastCurrentLocationTime) > GlobalStorage.MinimumUpdateLocationTime), (loc) => {
                                GlobalStorage.PickupAddress.Location = loc;
                                    UpdateMapState(true);
                            }), 500);

                // Replaces CurBooking with a booking built only from DefaultFleetDetails, with no
                // possible fleet.
                CurBooking = new Booking(null, GlobalStorage.DefaultFleetDetails);
            }

            // Computed from whichever booking the branch above left in CurBooking.
            _hasPickupAddress = !CurBooking.Pickup.Address.IsNull();
            ResetTripDetails();
        }

        /// <summary>
        /// Marks that a pickup search just happened, tints the panel white, hides the
        /// current-location check and opens a PlaceDetailFragment in pickup mode. On confirm, the
        /// callback rebuilds the pickup, queues marker and camera work, and starts a background
        /// rate fetch.
        /// </summary>
        public void OnSearchPickupComplete(Address add)
        {
            _hasrecentlyperformPickupSearch = true;
            panel.BackgroundTintList = (Activity as AppCompatActivity).Resources.GetColorStateList(Android.Resource.Color.White);
            _checkCurrLoc.Visibility = ViewStates.Invisible;

            PlaceDetailFragment detailFragment =
                new PlaceDetailFragment(modifyPickup: true,
                                        newAddress: add.AddressLine1,
                                        pickupFull: add.AddressLine1,
                                        act: (backPressed, chosenAdd) =>
                                        {
                                            // A back press removes the _detailFragment field, not
                                            // the local detailFragment made here, and the booking
                                            // is left unchanged.
                                            if (backPressed)
                                                FragmentsManager.Instance.RemoveFragment((AppCompatActivity)this.Activity, _detailFragment, true, true);
                                            else
                                            {
                                                // Builds a new pickup from the chosen place. Every
                                                // chosen string field must be non-null, since Clone
                                                // is called on each one. DataFields are copied into
                                                // a new list from the old pickup, so fields entered
                                                // earlier carry over to the new address.
                                                CurBooking.Pickup = new BookingPickup()
                                                {
                                                    Address = new Address()
                                                    {
                                                        Location = LatLongConverter.ConvertToLocationPosition(chosenAdd.Location),
                                                        AddressLine1 = chosenAdd.AddressLine1.Clone() as string,
                                                        AddressLine2 = chosenAdd.AddressLine2.Clone() as string,
                                                        City = chosenAdd.City.Clone() as string,
                                                        State = chosenAdd.State.Clone() as string,
                                                        ZipCode = chosenAdd.ZipCode.Clone() as string,
                                                        Country = chosenAdd.Country.Clone() as string,
                                                        DataFields = new List<DataField>(CurBooking.Pickup.Address.DataFields),
                                                        TimeZoneIdentifier = chosenAdd.TimeZoneIdentifier.Clone() as string
                                                    },
                                                    AirportData = chosenAdd.AirportData?.Clone() as AirportData
                                                };

                                                // The map and button label are reset from the new
                                                // pickup before any markers are queued.
                                                InitialiseMapState();
                                                SetButtonState(updateText: true);

                                                // With both locations set, pickup and destination
                                                // markers are queued and the camera fits both. With
                                                // only the first location set, only the pickup
                                                // marker and its bounds are used. With neither, no
                                                // marker work is queued.
                                                if (chosenAdd.Location != null && chosenAdd.Location2 != null)
                                                {
                                                    MarkCurrMarkerName = chosenAdd.AddressLine1;
                                                    // The marker update is added to _markLocList rather
                                                    // than run now. Its completion moves the camera on
                                                    // the UI thread.
                                                    _markLocList.Add(() => MapHelper.UpdatePickupDestinationMarkers(MarkLoc, MarkLoc2, () => (Activity as AppCompatActivity)?.RunOnUiThread(() =>
                                                    {
                                                        // NewLatLngBounds fits both markers with 350 pixels
                                                        // of padding.
                                                        GoogleMap.MoveCamera(CameraUpdateFactory.NewLatLngBounds(
                                                                                    MapHelper.GetLatLngBounds(_markerPickUp, _markerDestination), 350));
                                                    })));
                                                }
                                                else if (chosenAdd.Location != null)
                                                {
                                                    MarkCurrMarkerName = chosenAdd.AddressLine1;
                                                    _markLocList.Add(() => MapHelper.UpdatePickupLocation(MarkLoc, () => (Activity as AppCompatActivity)?.RunOnUiThread(() =>
                                                    {
                                                        GoogleMap.MoveCamera(CameraUpdateFactory.NewLatLngBounds(
                                                                                    MapHelper.GetLatLngBounds(_markerPickUp), 350));
                                                    })));
                                                }

                                                // new Task(...).Start() runs the rate fetch on the
                                                // thread pool, so ResetTripDetails at 477 runs
                                                // without waiting for it.
                                                new Task(() =>
                                                {
                                                    // District polygons are loaded once around the
                                                    // default fleet's coordinates and cached in
                                                    // _districtPolys for later searches.
                                                    if (_districtPolys == null)
                                                    {
                                                        _districtPolys =
                                                            DistrictsPolygons.GetPolygons(new LatLng(GlobalStorage.DefaultFleetDetails.Latitude,
                                                                                                     GlobalStorage.DefaultFleetDetails.Longitude));
                                                    }

                                                    if (CurBooking.FleetAccountsEnabled)
                                                    {
                                                        // A null FleetDetails or null PaymentSettings makes
                                                        // the lifted comparison false, so the booking falls
                                                        // to EstimateBookingFees. A count of 2 would take
                                                        // GetVehicleRate.
                                                        if (GlobalStorage.FleetDetails?.PaymentSettings?.Count > 0)
                                                        {
                                                            // Both fetches get a clone of CurBooking. In account
                                                            // mode, the callback rebuilds the cards and then the
                                                            // home buttons.
                                                            GetVehicleRate(CurBooking.Clone() as Booking, (vehicle) =>
                                                            {
                                                                InitialiseCarousalCards();
                                                                RecreateCarousalCards();
                                                                SetHomeButtonsState();
                                                            });
                                                        }
                                                        else
                                                        {
                                                            EstimateBookingFees(CurBooking.Clone() as Booking, (vehicle) =>
                                                            {
                                                                InitialiseCarousalCards();
                                                                RecreateCarousalCards();
                                                                SetHomeButtonsState();
                                                            });
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Outside account mode, the default fleet's payment
                                                        // settings choose the fetch, and the callback
                                                        // refreshes payment details instead of the home
                                                        // buttons.
                                                        if (GlobalStorage.DefaultFleetDetails?.PaymentSettings?.Count > 0)
                                                        {
                                                            GetVehicleRate(CurBooking.Clone() as Booking, (vehicle) =>
                                                            {
                                                                InitialiseCarousalCards();
                                                                RecreateCarousalCards();
                                                                UpdatePaymentDetails();
                                                            });
                                                        }
                                                        else
                                                        {
                                                            EstimateBookingFees(CurBooking.Clone() as Booking, (vehicle) =>
                                                            {
                                                                InitialiseCarousalCards();
                                                                RecreateCarousalCards();
                                                                UpdatePaymentDetails();
                                                            });
                                                        }
                                                    }
                                                }).Start();

                                                // Runs straight after the task is started, on the
                                                // calling thread.
                                                ResetTripDetails();
                                            }
                                        })
                {
                    // The original search result is also kept on the fragment as GooglePlace.
                    GooglePlace = add
                };

            FragmentsManager.Instance.AddFragment((AppCompatActivity)this.Activity, Resource.Id.frameContainer, detailFragment, true, null, false);
        }

        /// <summary>
        /// Reopens place details after a name is cleared, showing the current pickup and
        /// destination lines. Only a back press is handled: it removes _detailFragment, then resets
        /// the map, the button label and the trip details. Any other result is ignored here.
        /// </summary>
        public void OnPlaceNameClear(bool fromPickUp)
        {
            PlaceDetailFragment detailFragment =
                new PlaceDetailFragment(modifyPickup: fromPickUp,
                                pickupFull: CurBooking.Pickup?.Address?.AddressLine1,
                                destinationFull: CurBooking.Destination?.Address?.AddressLine1,
                                act: (backPressed, _) =>
                                {
                                    if (backPressed)
                                    {
                                        FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, _detailFragment, true, true);
                                        InitialiseMapState();
                                        SetButtonState(updateText: true);
                                        ResetTripDetails();
                                    }
                                })
            {
                // fromPickUp is set both through the constructor argument and through this
                // initializer.
                ModifyPickup = fromPickUp
            };

            FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, detailFragment, true, null, false);
        }

        /// <summary>
        /// The destination version of OnSearchPickupComplete, with the same background rate fetch.
        /// CurBooking.Destination must already exist, since its DataFields are copied into the new
        /// destination.
        /// </summary>
        public void OnSearchDestinationComplete(Address add)
        {
            PlaceDetailFragment detailFragment =
                new PlaceDetailFragment(modifyPickup: false,
                                        newAddress: add.AddressLine1,
                                        destinationFull: add.AddressLine1,
                                        act: (backPressed, chosenAdd) =>
                                        {
                                            if (backPressed)
                                                FragmentsManager.Instance.RemoveFragment((AppCompatActivity)this.Activity, _detailFragment, true, true);
                                            else
                                            {
                                                // The destination reuses the BookingPickup type,
                                                // built the same way as the pickup at 385.
                                                CurBooking.Destination = new BookingPickup()
                                                {
                                                    Address = new Address()
                                                    {
                                                        Location = LatLongConverter.ConvertToLocationPosition(chosenAdd.Location),
                                                        AddressLine1 = chosenAdd.AddressLine1.Clone() as string,
                                                        AddressLine2 = chosenAdd.AddressLine2.Clone() as string,
                                                        City = chosenAdd.City.Clone() as string,
                                                        State = chosenAdd.State.Clone() as string,
                                                        ZipCode = chosenAdd.ZipCode.Clone() as string,
                                                        Country = chosenAdd.Country.Clone() as string,
                                                        DataFields = new List<DataField>(CurBooking.Destination.Address.DataFields),
                                                        TimeZoneIdentifier = chosenAdd.TimeZoneIdentifier.Clone() as string
                                                    },
                                                    AirportData = chosenAdd.AirportData?.Clone() as AirportData
                                                };

                                                InitialiseMapState();
                                                SetButtonState(updateText: true);

                                                // Only Location2 is checked here. Without it, no
                                                // markers or camera move are queued for the
                                                // destination.
                                                if (chosenAdd.Location2 != null)
                                                {
                                                    MarkCurrMarkerName = chosenAdd.AddressLine1;
                                                    _markLocList.Add(() => MapHelper.UpdatePickupDestinationMarkers(MarkLoc, MarkLoc2, () =>
                                                    {
                                                        // When the marker update completes, it queues a
                                                        // second action into _markLocList. The camera fit
                                                        // therefore happens only when that later entry is
                                                        // run, not straight after the markers are drawn.
                                                        _markLocList.Add(() =>
                                                        {
                                                            (Activity as AppCompatActivity)?.RunOnUiThread(() => GoogleMap.MoveCamera(CameraUpdateFactory.NewLatLngBounds(
                                                                                                    MapHelper.GetLatLngBounds(_markerPickUp, _markerDestination), 350)));
                                                        });
                                                    }));
                                                }

                                                // Same background work as at 424: cache the district
                                                // polygons, then choose GetVehicleRate or
                                                // EstimateBookingFees from the relevant fleet's
                                                // payment settings.
                                                new Task(() =>
                                                {
                                                    if (_districtPolys == null)
                                                    {
                                                        _districtPolys =
                                                            DistrictsPolygons.GetPolygons(new LatLng(GlobalStorage.DefaultFleetDetails.Latitude,
                                                                GlobalStorage.DefaultFleetDetails.Longitude));
                                                    }

                                                    if (CurBooking.FleetAccountsEnabled)
                                                    {
                                                        if (GlobalStorage.FleetDetails?.PaymentSettings?.Count > 0)
                                                        {
                                                            GetVehicleRate(CurBooking.Clone() as Booking, (vehicle) =>
                                                            {
                                                                InitialiseCarousalCards();
                                                                RecreateCarousalCards();
                                                                SetHomeButtonsState();
                                                            });
                                                        }
                                                        else
                                                        {
                                                            EstimateBookingFees(CurBooking.Clone() as Booking, (vehicle) =>
                                                            {
                                                                InitialiseCarousalCards();
                                                                RecreateCarousalCards();
                                                                SetHomeButtonsState();
                                                            });
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (GlobalStorage.DefaultFleetDetails?.PaymentSettings?.Count > 0)
                                                        {
                                                            GetVehicleRate(CurBooking.Clone() as Booking, (vehicle) =>
                    {
                        InitialiseCarousalCards();
                        RecreateCarousalCards();
                        UpdatePaymentDetails();
                    });
                                                        }
                        else
                        {
                            EstimateBookingFees(CurBooking.Clone() as Booking, (vehicle) =>
                    {
                        InitialiseCarousalCards();
                        RecreateCarousalCards();
                        UpdatePaymentDetails();
                    });
                        }
                    }
                }).Start();
                                                // Resets the trip details without waiting for the
                                                // background fetch started above.
                                                ResetTripDetails();
                                            }
                                        })
                {
                    GooglePlace = add
                };

            FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, detailFragment, true, null, false);
        }

        /// <summary>
        /// Handles accepting the booking. Location services must be on, and a missing CurrentTime
        /// opens the time picker first. An estimate with rates runs its checks, then opens the
        /// quote dialog or sheet that fits the rate, and always returns at 947. An estimate with no
        /// rates continues only if the pickup has a location. With no estimate, the no-estimates
        /// message is shown and, since proceedToPay stays true, DestroyCurrentBooking still runs.
        /// </summary>
        public void OnClickAccepted(object sender, EventArgs args)
        {
            if (LocationHelper.IsLocationEnabled((Activity as AppCompatActivity)))
            {
                if (CurrentTime == null)
                {
                    // After a time is picked, the callback clicks book now, so the whole flow
                    // starts again with the new time.
                    ContentSelectTime(buttonPressed: () => _btnBookNow.PerformClick());
                    return;
                }

                // Only the zero-rate case with no pickup location sets this to false.
                bool proceedToPay = true;

                if (Estimate != null)
                {
                    if (Estimate.Rates?.Count > 0)
                    {
                        // A late cancellation fee booking looks for the late cancellation fee
                        // rate. Every other booking takes the first rate that is not one. If no
                        // rate matches, the no-estimates message is shown.
                        Rate rate = (CurBooking.ServiceType.ToServiceLevel() == ServiceLevel.LateCancellationFee) ?
                                        Estimate.Rates.FirstOrDefault(r => r.ServiceType.ToServiceLevel() == ServiceLevel.LateCancellationFee) :
                                        Estimate.Rates.FirstOrDefault(r => r.ServiceType.ToServiceLevel() != ServiceLevel.LateCancellationFee);

                        // No usable rate exists for this booking's kind, so the flow stops after
                        // the message.
                        if (rate == null)
                        {
                            DisplayInformationMessage(Resources.GetString(Resource.String.message_no_service_estimates), "Negative");
                            return;
                        }

                        if (rate.ServiceType.ToServiceLevel() == ServiceLevel.Prearrange)
                        {
                            // The message is shown only when the first two conditions hold,
                            // because && evaluates left to right and stops early. The time picker
                            // opens only if DisplayInformationMessage returns true. Otherwise the
                            // flow carries on with the prearranged rate.
                            if (CurBooking.DateTime == default && CurBooking.MarkedAsActual && DisplayInformationMessage(String.Format("{0}. {1}", Resources.GetString(Resource.String.invalid_prearranged_trip_information), Resources.GetString(Resource.String.valid_pickup_time_selection)), "Negative"))
                            {
                                ContentSelectTime(buttonPressed: () => _btnBookNow.PerformClick());
                                return;
                            }
                        }

                        // Hourly disposal needs the pickup and destination in the same district
                        // unless zoneless dispatching is on. The booking time is then moved one
                        // minute later, for example from 10:00 to 10:01. Each pass through here
                        // adds another minute.
                        if (CurBooking.ServiceType.ToServiceLevel() == ServiceLevel.HourlyDisposal)
                        {
                            // A null FleetDetails gives null == true, which is false, so the
                            // district check still applies.
                            if (!(GlobalStorage.FleetDetails?.EnableZonelessDispatching == true))
                            {
                                if (CurBooking.Pickup.Address.DistrictId != CurBooking.Destination.Address.DistrictId)
                                {
                                    DisplayInformationMessage(Resources.GetString(Resource.String.invalid_pickup_destination), "Negative");
                                    return;
                                }
                            }

                            CurBooking.DateTime = CurBooking.DateTime.AddMinutes(1);
                        }

                        if (GlobalStorage.FleetDetails?.RequireTwoStopLeg == true)
                        {
                            // With two-stop legs required, the request is refused when the rate's
                            // StopLegsOptional is false or when the destination line is exactly
                            // the empty string.
                            if (rate.StopLegsOptional == false || String.Empty
                                    == CurBooking.Destination.Address.AddressLine1.Clone() as string)
                            {
                                DisplayInformationMessage(Resources.GetString(Resource.String.invalid_two_stops), "Negative");
                                return;
                            }
                        }

                        // Determine if a trip has pickup and destination
                        bool ConfirmQuoteForms()
                        {
                            // isSet is false only when the destination line, chosenPickup and
                            // chosenDestination all equal the empty string. Clone is called on
                            // each one, so none may be null.
                            bool isSet = (String.Empty
                                            != CurBooking.Destination.Address.AddressLine1.Clone() as string
                                            || String.Empty != chosenPickup.Clone() as string
                                            || String.Empty != chosenDestination.Clone() as string);
                            // Fails only when the rate's StopLegsOptional is true and isSet is
                            // false. Any other rate passes whatever the fields hold.
                            if (rate.StopLegsOptional == true && !isSet)
                            {
                                DisplayInformationMessage(Resources.GetString(Resource.String.invalid_pickup_destination), "Negative");
                                return false;
                            }

                            return true;
                        }

                        // True only when a destination exists but has no location. A null
                        // destination gives false.
                        bool ConfirmDestination() => CurBooking.Destination == null ? false : CurBooking.Destination.Address.Location == null;

                        // In price-quote mode, a Quote/Cancel dialog is shown at once. Its message
                        // is replaced when the background rate fetch below finishes. Quote runs
                        // ConfirmQuoteForms and, if that passes, opens the fare detail through
                        // OnQuoteDone.
                        if (GlobalStorage.FleetDetails?.PriceQuoteEnabled == true)
                        {
                            // Declared null first so the button lambdas can capture the variable
                            // and reach the dialog once it is built.
                            AndroidX.AppCompat.App.AlertDialog dialog = null;
                            dialog = new AndroidX.AppCompat.App.AlertDialog.Builder((AppCompatActivity)this.Activity)
                                            .SetTitleSafe(Resource.String.price_quote)
                                            .SetMessageSafe(Resource.String.only_quote_for_rate_services)
                                            .SetPositiveButton(Resource.String.quote, (s, e) =>
                                            {
                                                if (!ConfirmQuoteForms())
                                                    return;
                                                OnQuoteDone();
                                                dialog.Dismiss();
                                            })
                                            .SetNegativeButton(Resource.String.cancel, (s, e) => { dialog?.Dismiss(); })
                                            .Show();

                            // Styling is applied after Show, because AlertDialog.GetButton returns
                            // null until the dialog has been shown.
                            dialog.Window.SetBackgroundDrawableResource(Resource.Drawable.button_states);
                            dialog.GetButton((int)DialogButtonType.Positive).SetTextColor(new Android.Graphics.Color(GlobalStorage.ApplicationThemeColor));
                            dialog.GetButton((int)DialogButtonType.Negative).SetTextColor(new Android.Graphics.Color(GlobalStorage.ApplicationThemeColor));

                            // The rate fetch runs on the thread pool. Its callback records the
                            // cross street and then picks the dialog message.
                            Task.Run(() =>
                            {
                                GetVehicleRate(CurBooking.Clone() as Booking, (vehicle) =>
                                {
                                    CurBooking.CrossStreet = _crossStreetTextbox?.Text;
                                    // The vehicle's own service type wins. The booking's is used
                                    // when the vehicle has none. SelectedVehicle itself must not
                                    // be null here.
                                    ServiceType serviceType = SelectedVehicle.ServiceType ?? CurBooking.ServiceType;

                                    // A far-out trip whose destination has no location gets the
                                    // predispatch message. Otherwise the quoted fare is shown,
                                    // unless there is no estimate or the service is hourly
                                    // disposal, in which case the distance-services message is
                                    // used.
                                    if (GlobalStorage.FleetDetails?.HideEstimatedFareForFarOutTrips == true
                                            && ConfirmDestination())
                                    {
                                        dialog?.SetMessage(Resources.GetString(Resource.String.only_quote_for_predispatch));
                                    }
                                    else
                                    {
                                        var displayEstimate = Estimate != null
                                                                && serviceType.ToServiceLevel() != ServiceLevel.HourlyDisposal;
                                        dialog?.SetMessage(displayEstimate
                                                                ? string.Format(Resources.GetString(Resource.String.quote_for_trip),
                                                                        Estimate.ToString())
                                                                : Resources.GetString(Resource.String.only_quote_for_distance_services));
                                    }
                                });
                            });
                        }
                        else
                        {
                            // This catches only exceptions thrown while the code below sets up its
                            // work. Failures inside the Task.Run bodies happen later on another
                            // thread and are not caught here.
                            try
                            {
                                // Rates other than hourly disposal split in two. Optional stop
                                // legs, or a fleet that requires two legs, use the tip sheet. All
                                // other rates use a plain AlertDialog. Hourly disposal goes to
                                // 908.
                                if (rate.ServiceType.ToServiceLevel() != ServiceLevel.HourlyDisposal)
                                {
                                    if (rate.StopLegsOptional == true || GlobalStorage.FleetDetails?.RequireTwoStopLeg == true)
                                    {
                                        // A failed form check shows its own message and ends the
                                        // click with no fetch.
                                        if (!ConfirmQuoteForms())
                                            return;

                                        Task.Run(() =>
                                        {
                                            GetVehicleRate(CurBooking.Clone() as Booking, (vehicle) =>
                                           {
                                               // Same service-type fallback as at 722. It decides
                                               // below whether the fare can be shown.
                                               ServiceType serviceType = SelectedVehicle.ServiceType ?? CurBooking.ServiceType;

                                               // A fare title is built unless hiding far-out fares is
                                               // on and the destination has no location. In that
                                               // case the no-quote title is used, with the
                                               // pickup-time prompt added after two line breaks.
                                               if (GlobalStorage.FleetDetails?.HideEstimatedFareForFarOutTrips != true || !ConfirmDestination())
                                               {
                                                   // The fare is formatted only when Estimate exists
                                                   // and the service is not hourly disposal. Otherwise
                                                   // the title is the distance-services message.
                                                   var displayEstimate = Estimate != null
                                                                           && serviceType.ToServiceLevel()
                                                                                != ServiceLevel.HourlyDisposal;
                                                   string title = displayEstimate
                                                                                    ? string.Format(Resources.GetString(Resource.String.quote_for_trip),
                                                                                            Estimate.ToString())
                                                                                    : Resources.GetString(Resource.String.only_quote_for_distance_services);

                                                   // Same completion as in OnAsapComplete, except the
                                                   // price and currency come from the Estimate field as
                                                   // it stands when the sheet closes.
                                                   void OnTipSheetComplete(bool includeTip)
                                                   {
                                                       CurBooking.Price = new BookingPrice()
                                                       {
                                                           Type = BookingPriceType.Quote,
                                                           Amount = (float)EstimateAmount(Estimate)
                                                       };

                                                       CurBooking.CurrencySymbol = Estimate?.CurrencySymbol?.Clone() as string;
                                                       CurBooking.CurrencyCode = Estimate?.CurrencyCode?.Clone() as string;

                                                       if (!includeTip)
                                                       {
                                                           CurBooking.Tip = null;
                                                           _carousalCardAdapter?.NotifyDataSetChanged();
                                                       }

                                                       _btnBookNow.PerformClick();
                                                   }

                                                   AcceptQuoteAndBookBottomSheetDialogFragment dialogFragment =
                                                           new AcceptQuoteAndBookBottomSheetDialogFragment(title, OnTipSheetComplete, (Activity as AppCompatActivity), tipString);

                                                   dialogFragment.Show(ParentFragmentManager, "Quote Dialog");
                                               }
                                               else
                                               {
                                                   // Both strings are looked up, but only items[1]
                                                   // feeds the title below.
                                                   string[] items = new string[2] { Resources.GetString(Resource.String.request_asap), ((AppCompatActivity)Activity).Resources.GetString(Resource.String.request_pickup_time) };
                                                   string title = Resources.GetString(Resource.String.no_quote) + ((items[1] != null) ? ("\n\n" + items[1]) : "");

                                                   // Identical to the completion at 772. The no-quote
                                                   // title changes only what the sheet displays.
                                                   void OnTipSheetComplete(bool includeTip)
                                                   {
                                                       CurBooking.Price = new BookingPrice()
                                                       {
                                                           Type = BookingPriceType.Quote,
                                                           Amount = (float)EstimateAmount(Estimate)
                                                       };

                                                       CurBooking.CurrencySymbol = Estimate?.CurrencySymbol?.Clone() as string;
                                                       CurBooking.CurrencyCode = Estimate?.CurrencyCode?.Clone() as string;

                                                       if (!includeTip)
                                                       {
                                                           CurBooking.Tip = null;
                                                           _carousalCardAdapter?.NotifyDataSetChanged();
                                                       }

                                                       _btnBookNow.PerformClick();
                                                   }

                                                   AcceptQuoteAndBookBottomSheetDialogFragment dialogFragment =
                                                           new AcceptQuoteAndBookBottomSheetDialogFragment(title, OnTipSheetComplete, (Activity as AppCompatActivity), tipString);

                                                   dialogFragment.Show(ParentFragmentManager, "Quote Dialog");
                                               }
                                           });
                                        });
                                    }
                                    else
                                    {
                                        // Rates with mandatory stop legs in a fleet that does not
                                        // require two legs use an AlertDialog instead of the tip
                                        // sheet. The form check still runs first.
                                        if (!ConfirmQuoteForms())
                                            return;

                                        Task.Run(() =>
                                        {
                                            GetVehicleRate(CurBooking.Clone() as Booking, (vehicle) =>
                                           {
                                               ServiceType serviceType = SelectedVehicle.ServiceType ?? CurBooking.ServiceType;

                                               if (GlobalStorage.FleetDetails?.HideEstimatedFareForFarOutTrips != true || !ConfirmDestination())
                                               {
                                                   var displayEstimate = Estimate != null
                                                                           && serviceType.ToServiceLevel()
                                                                                != ServiceLevel.HourlyDisposal;
                                                   string title = displayEstimate
                                                                                    ? string.Format(Resources.GetString(Resource.String.quote_for_trip),
                                                                                            Estimate.ToString())
                                                                                    : Resources.GetString(Resource.String.only_quote_for_distance_services);

                                                   // The accept label adds ", " and tipString when the
                                                   // tip checkbox is checked and tipString is set. For
                                                   // example, with a tip text of "Tip 10%" the label
                                                   // would read "Accept, Tip 10%".
                                                   AndroidX.AppCompat.App.AlertDialog dialog = null;
                                                   dialog = new AndroidX.AppCompat.App.AlertDialog.Builder((AppCompatActivity)Activity).SetTitleSafe(Resource.String.quote)
                                                                                       .SetMessage(title)
                                                                                       .SetPositiveButton(Resources.GetString(Resource.String.accept)
                                                                                                            + (includeTipChb.Checked && tipString != null
                                                                                                                    ? ", " + tipString
                                                                                                                    : ""), (s, e) =>
                                                                                       {
                                                                                           // Only this path rounds the amount, to
                                                                                           // DefaultNumberOfDecimalPlaces with halves rounded
                                                                                           // away from zero. With two places, 12.345 becomes
                                                                                           // 12.35, where the other paths store the float cast
                                                                                           // of 12.345.
                                                                                           CurBooking.Price = new BookingPrice()
                                                                                           {
                                                                                               Type = BookingPriceType.Quote,
                                                                                               Amount = (float)Math.Round(
                                                                                                   EstimateAmount(Estimate),
                                                                                                   DefaultNumberOfDecimalPlaces,
                                                                                                   MidpointRounding.AwayFromZero)
                                                                                           };

                                                                                           CurBooking.CurrencySymbol = Estimate?.CurrencySymbol?.Clone() as string;
                                                                                           CurBooking.CurrencyCode = Estimate?.CurrencyCode?.Clone() as string;

                                                                                           // The checkbox is read when Accept is tapped, not
                                                                                           // when the label was built, so the tip follows its
                                                                                           // state at that moment.
                                                                                           if (includeTipChb.Checked == false)
                                                                                           {
                                                                                               CurBooking.Tip = null;
                                                                                               _carousalCardAdapter?.NotifyDataSetChanged();
                                                                                           }

                                                                                           _btnBookNow.PerformClick();
                                                                                       })
                                                                                       .SetNegativeButton(Resource.String.dismiss, (s, e) => dialog?.Dismiss())
                                                                                       .Show();
                                               }
                                               else
                                               {
                                                   // The no-quote dialog for far-out trips uses the
                                                   // same title as the sheet version at 799.
                                                   string[] items = new string[2] { Resources.GetString(Resource.String.request_asap), ((AppCompatActivity)Activity).Resources.GetString(Resource.String.request_pickup_time) };
                                                   string title = Resources.GetString(Resource.String.no_quote) + ((items[1] != null) ? ("\n\n" + items[1]) : "");

                                                   AndroidX.AppCompat.App.AlertDialog dialog = null;
                                                   dialog = new AndroidX.AppCompat.App.AlertDialog.Builder((AppCompatActivity)Activity).SetTitleSafe(Resource.String.quote)
                                                                                       .SetMessage(title)
                                                                                       .SetPositiveButton(Resources.GetString(Resource.String.accept)
                                                                                                            + (includeTipChb.Checked && tipString != null
                                                                                                                    ? ", " + tipString
                                                                                                                    : ""), (s, e) =>
                                                                                       {
                                                                                           // Accept stores an empty estimate with an empty rate
                                                                                           // list. If the book-now click leads back to
                                                                                           // OnClickAccepted, the rate branch is then skipped,
                                                                                           // and only the pickup-location check decides whether
                                                                                           // DestroyCurrentBooking runs.
                                                                                           Estimate = new ServiceEstimateResponseData();
                                                                                           Estimate.Rates = new List<Rate>();
                                                                                           _btnBookNow.PerformClick();
                                                                                       })
                                                                                       .SetNegativeButton(Resource.String.dismiss, (s, e) => dialog?.Dismiss())
                                                                                       .Show();
                                               }
                                           });
                                        });
                                    }
                                }
                                else
                                {
                                    // Hourly disposal always uses the tip sheet with the
                                    // distance-services title. No form check runs first.
                                    Task.Run(() =>
                                    {
                                        GetVehicleRate(CurBooking.Clone() as Booking, (vehicle) =>
                                        {
                                            void OnTipSheetComplete(bool includeTip)
                                            {
                                                CurBooking.Price = new BookingPrice()
                                                {
                                                    Type = BookingPriceType.Quote,
                                                    Amount = (float)EstimateAmount(Estimate)
                                                };

                                                CurBooking.CurrencySymbol = Estimate?.CurrencySymbol?.Clone() as string;
                                                CurBooking.CurrencyCode = Estimate?.CurrencyCode?.Clone() as string;

                                                if (!includeTip)
                                                {
                                                    CurBooking.Tip = null;
                                                    _carousalCardAdapter?.NotifyDataSetChanged();
                                                }

                                                _btnBookNow.PerformClick();
                                            }

                                            AcceptQuoteAndBookBottomSheetDialogFragment dialogFragment =
                                        new AcceptQuoteAndBookBottomSheetDialogFragment(Resources.GetString(Resource.String.only_quote_for_distance_services), OnTipSheetComplete, (Activity as AppCompatActivity), tipString);

                                            dialogFragment.Show(ParentFragmentManager, "Quote Dialog");
                                        });
                                    });
                                }
                            }
                            catch (Exception ex)
                            {
                                // Setup errors are only logged at debug level. The click ends
                                // without any message to the user.
                                Log.Debug(GetType().Name,
                                    $"Error confirming quote ({ex.Message}).");
                            }
                        }

                        // Every path with rates returns here, so DestroyCurrentBooking below is
                        // reached only when Estimate is null or has no rates.
                        return;
                    }
                    else if (CurBooking.Pickup.Address?.Location == null)
                    {
                        // An estimate with no rates and a pickup with no location ends the click
                        // without any action.
                        proceedToPay = false;
                    }
                }
                else
                    DisplayInformationMessage(Resources.GetString(Resource.String.message_no_service_estimates), "Negative");

                // Reached after the no-estimates message, or when there are zero rates and the
                // pickup has a location.
                if (proceedToPay)
                    DestroyCurrentBooking();
            }
            else
            {
                // Location services are off, so nothing about the booking is checked.
                DisplayLocationMessage();
            }
        }

        #region Funtionalities
        /// <summary>
        /// Finishes a confirmed booking. If the fleet collects booker emails and the account has
        /// none, an email dialog comes first. Act then clears the booking, removes the confirm
        /// fragment, recentres the location and opens the booking details. A second details view is
        /// not opened while _canLoadDetails is false.
        /// </summary>
        public void OnConfirmComplete(Booking booking)
        {
            void Act(Booking booking, ConfirmBookingFragment fragment)
            {
                // Clears all booking state first. Both arguments are null.
                OnClearBooking(null, null);

                FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity,
                                                            fragment,
                                                            showDefaultFragment: false,
                                                            runAnimation: true);

                (Activity as AppCompatActivity)?.RunOnUiThread(() => UpdateCurrentLocation(true));

                // Returns early while a details or summary view is still open. That open view's
                // close action sets _canLoadDetails back to true.
                lock (_bookingDetailsLock)
                {
                    if (!_canLoadDetails)
                        return;
                }

                lock (_bookingDetailsLock)
                {
                    // Cleared before the details fragment is built. It is set back to true at 1013
                    // or 1021, depending on how the details view closes.
                    _canLoadDetails = false;
                }

                _bookingDetailsFragment =
                    new BookingDetailsFragment(booking, false, (detailsFragment, showTripRating) =>
                    {
                        FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity,
                                                                    detailsFragment,
                                                                    showDefaultFragment: false,
                                                                    runAnimation: true);

                        // The trip summary is added only when the details view asks for a rating
                        // and CanLoadTripSummary allows it. In that case the flag is restored only
                        // when the summary closes.
                        if (showTripRating && CanLoadTripSummary)
                        {
                            FragmentsManager.Instance.AddTripSummaryFragment((AppCompatActivity)Activity,
                                                                             Resource.Id.frameContainer,
                                                                             new TripSummaryFragment(booking,
                                                                                        summaryFragment =>
                                                                                        {
                                                                                            FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity,
                                                                                                                                       summaryFragment,
                                                                                                                                       showDefaultFragment: true,
                                                                                                                                       runAnimation: true);

                                                                                            lock (_bookingDetailsLock)
                                                                                            {
                                                                                                _canLoadDetails = true;
                                                                                            }
                                                                                        }));
                        }
                        else
                        {
                            // No summary follows, so another details view can load as soon as this
                            // one closes.
                            lock (_bookingDetailsLock)
                            {
                                _canLoadDetails = true;
                            }
                        }
                    });

                FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, _bookingDetailsFragment, true, null, false);
            }

            // Finds the settings whose identifier matches the booking fleet by ordinal comparison.
            // CompareOrdinal treats two nulls as equal, so a null bookingFleet matches settings
            // with a null identifier. FleetAccountsSettings must not be null whenever
            // GlobalFleetDetails is present.
            FleetServiceSettings settings = GlobalStorage.GlobalFleetDetails?.FleetAccountsSettings.FirstOrDefault(fs =>
                                                            string.CompareOrdinal(fs.Identifier, bookingFleet?.Identifier) == 0);

            // The email dialog appears only when the settings collect the booker email and the
            // account's email is null, empty or whitespace.
            if (settings?.CollectsBookerEmail ?? false)
            {
                if (string.IsNullOrWhiteSpace(CurBooking.Account?.Email))
                {
                    // The first callback writes each email change onto the account. The second
                    // writes the final email and then continues to Act. Both skip the write when
                    // the booking has no account.
                    new AccountInfoDialogFragment((AppCompatActivity)Activity,
                                                  Resources.GetString(Resource.String.title_email_address),
                                                  CurBooking.Account?.Email,
                                                  false,
                                                  false,
                                                  (email) => { if (CurBooking.Account != null) CurBooking.Account.Email = email; },
                                                  (finalEmail) =>
                                                  {

                                                      if (CurBooking.Account != null)
                                                        CurBooking.Account.Email = finalEmail;

                                                      // Act receives the booking's confirm fragment from
                                                      // its BookingSiteController.
                                                      Act(booking, booking.BookingSiteController.ConfirmBookingsFragment);

                                                  }).Show(((AppCompatActivity)Activity).SupportFragmentManager, "Email Dialog");
                }
                else
                {
                    Act(booking, booking.BookingSiteController.ConfirmBookingsFragment);
                }
            }
            else
            {
                Act(booking, booking.BookingSiteController.ConfirmBookingsFragment);
            }
        }

        /// <summary>
        /// Scheduled bookings reuse the scheduledBookingsFragment field, creating it once if
        /// needed. Every other level gets a new ConfirmBookingFragment. The cast to Fragment gives
        /// both branches of the conditional a common type. Either way, the accept-quotes dialog
        /// returns through OnConfirmComplete.
        /// </summary>
        public void OnBookingComplete(Booking booking)
        {
            (booking.ServiceLevel == ServiceLevel.Scheduled
                ? scheduledBookingsFragment ?? (scheduledBookingsFragment = new ScheduledBookingsFragment())
                : (Fragment)new ConfirmBookingFragment(booking))
            .ShowAcceptQuotesDialog((AppCompatActivity)Activity, booking, OnConfirmComplete);
        }

        /// <summary>
        /// Removes _detailFragment and shows the default fragment, then resets the booking,
        /// estimate, vehicle, payment selection, both carousel positions and the chosen date.
        /// Unlike OnClearBooking, it cancels no tasks and swaps no layouts.
        /// </summary>
        public void OnCompleteScheduledBooking()
        {
            FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity,
                                                        _detailFragment,
                                                        showDefaultFragment: true,
                                                        runAnimation: true);

            // Built from possiblefleetDetails and GlobalFleetDetails, as at 301.
            CurBooking = new Booking(possiblefleetDetails, GlobalStorage.GlobalFleetDetails);
            Estimate = null;
            SelectedVehicle = null;
            PaymentSelection = null;
            carouselSelectedPosition = 0;
            carouselPosition = 0;
            _chosenDate = default;
        }

        /// <summary>
        /// Uses the same email gate as OnConfirmComplete. On every path a new
        /// ConfirmBookingFragment, wired to OnCompleteScheduledBooking, is handed to Callback.
        /// </summary>
        public void OnReservationComplete(Booking booking)
        {
            void Callback(ConfirmBookingFragment fragment)
            {
                // Callback passes the fragment it receives to RemoveFragment, with
                // showDefaultFragment set to true.
                FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity,
                                                            fragment,
                                                            showDefaultFragment: true,
                                                            runAnimation: true);
            }

            // Same settings lookup as at 1029, matching the booking fleet's identifier by ordinal
            // comparison.
            FleetServiceSettings settings = GlobalStorage.GlobalFleetDetails?.FleetAccountsSettings.FirstOrDefault(fs =>
                                                            string.CompareOrdinal(fs.Identifier, bookingFleet?.Identifier) == 0);

            if (settings?.CollectsBookerEmail ?? false)
            {
                if (string.IsNullOrWhiteSpace(CurBooking.Account?.Email))
                {
                    new AccountInfoDialogFragment((AppCompatActivity)Activity,
                                                  Resources.GetString(Resource.String.title_email_address),
                                                  CurBooking.Account?.Email,
                                                  false,
                                                  false,
                                                  (email) => CurBooking.Account.Email = email,
                                                  (finalEmail) =>
                                                  {

                                                      if (CurBooking.Account != null)
                                                        CurBooking.Account.Email = finalEmail;

                                                      // The final email is stored on the account first, so
                                                      // it is set before the confirm fragment is created.
                                                      Callback(new ConfirmBookingFragment(booking, true, OnCompleteScheduledBooking));

                                                  }).Show(((AppCompatActivity)Activity).SupportFragmentManager, "Email Dialog");
                }
                else
                {
                    Callback(new ConfirmBookingFragment(booking, true, OnCompleteScheduledBooking));
                }
            }
            else
            {
                Callback(new ConfirmBookingFragment(booking, true, OnCompleteScheduledBooking));
            }
        }
        #endregion

        /// <summary>
        /// Does nothing unless CheckLocationServices passes. It clears the stored payment details
        /// first. isSchedule is true when the service level is ASAP, and that case calls
        /// SendServiceQuoteText. Any other level calls GetDataFields.
        /// </summary>
        public void OnBookNowClick(object sender, EventArgs e)
        {

            if (CheckLocationServices())
            {
                GlobalStorage.PaymentDetails = null;
                bool isSchedule = CurBooking.ServiceLevel == ServiceLevel.ASAP;
                // Read up front. It is used only in the branch without a bill-to requirement.
                bool pendingRegCall = GlobalStorage.FleetDetails?.FetchMoreFulfilDetails ?? false;

                if (GlobalStorage.FleetDetails?.RequirePickupAsBillTo == true)
                {
                    // When the pickup must be the bill-to address, its address line, city and
                    // country must all equal the account's bill-to values. A change in city alone
                    // is enough to show the message and stop. CurBooking.Account must not be null
                    // here.
                    if (CurBooking.Pickup.Address.AddressLine1 != CurBooking.Account.BillToAddress.AddressLine1
                        || CurBooking.Pickup.Address.City != CurBooking.Account.BillToAddress.City
                        || CurBooking.Pickup.Address.Country != CurBooking.Account.BillToAddress.Country)
                    {
                        DisplayInformationMessage(Resources.GetString(Resource.String.unauthorized_pickup_location), "Negative");
                    }
                    else
                    {
                        if (isSchedule)
                            SendServiceQuoteText();
                        else
                            GetDataFields();
                    }
                }
                else
                {
                    // BeForeAPI runs only when the pickup is the current location and the fleet
                    // sets FetchMoreFulfilDetails. It runs before the service-level branch, not
                    // instead of it.
                    if (GlobalStorage.PickupIsCurrentLocation && pendingRegCall)
                        BeForeAPI();

                    if (isSchedule)
                        SendServiceQuoteText();
                    else
                        GetDataFields();
                }
            }
        }

        #endregion
    }
}
