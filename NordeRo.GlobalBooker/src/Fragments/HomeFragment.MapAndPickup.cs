/*
 * Drives the booking home screen's map and pickup flow. OnMapReady registers the fragment as the
 * camera and location-button listener, places the camera, fetches promotion details and starts a
 * Handler loop that polls nearby vehicles. When the camera settles, OnCameraIdle reverse-geocodes
 * the target with the home or roaming geocoder and passes the address to UpdateBookingWithPickup.
 * That method asks the model for service details, updates landmark, zone and booking options, and
 * reschedules the polling loop. Flags such as _checkNearbyCars, _mapMoveBySearch and
 * _mapMoveByLocationButton, and _showingGPSDialog under _gpsDialogLock, coordinate these callbacks
 * with the OnResume and OnPause lifecycle. Fleet, car type and payment selection also re-price the
 * booking and re-run the vehicle poll.
 */
using System;
using Android.Gms.Maps;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using NordeRo.GlobalBooker.Interfaces;
using Android.Gms.Maps.Model;
using AndroidX.AppCompat.App;
using NordeRo.GlobalBooker.Models;
using Square.Picasso;
using GeoTimeZone;
using TimeZone = NordeRo.GlobalBooker.Models.TimeZone;
using Android.Content;
using System.Collections.Generic;
using Android.Runtime;
using Microsoft.AppCenter.Crashes;
using Com.Cottacush.Android.Currencyedittext;
using NordeRo.GlobalBooker.Utils;
using System.Diagnostics;
using System.Text;
using NordeRo.GlobalBooker.Managers;
using System.Linq;
using static Android.Provider.CallLog;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.ResponseData;
using NordeRo.GlobalBooker.Activities;
using Java.Lang;
using NordeRo.GlobalBooker.Adapters;
using EventArgs = System.EventArgs;
using Exception = System.Exception;
using StringBuilder = System.Text.StringBuilder;
using StringWriter = System.IO.StringWriter;

namespace NordeRo.GlobalBooker.Fragments
{
    public partial class HomeFragment : Fragment, IOnMapReadyCallback,
        GoogleMap.IOnCameraMoveListener, GoogleMap.IOnCameraIdleListener,
        GoogleMap.IOnMyLocationButtonClickListener, GoogleMap.IOnCameraMoveStartedListener,
        IBackButton
    {
        /// <summary>The last pickup address that got service details.</summary>
        object _previousBookingAddress;

        // Holding-location views: this layout has none, so they stay null.
        ListView _lvEtas;
        ImageView _ivHoldingLocation;
        View _holdingLocationViewGroup;
        View _revertToDailyButton;
        TextView _revertToDailyText;
        /// <summary>
        /// Serializes the holding-location update inside the nearby-vehicle response, so that the
        /// hash check and the offers rebuild happen as one step.
        /// </summary>
        readonly object _dataLock = new object();
        /// <summary>
        /// Hash of the holding location last shown. A response with the same hash skips the reload,
        /// so the image and offers are only rebuilt when the location changes.
        /// </summary>
        string _holdingLocationHash;
        /// <summary>
        /// True only when the last response placed the pickup inside the pre-booking radius and the
        /// pickup time fell in an operating window.
        /// </summary>
        bool _withinGeoFence;
        /// <summary>
        /// This exact list instance is handed to EtaAdapter. Clearing and refilling it, then
        /// calling NotifyDataSetChanged, is how the ETA rows get updated.
        /// </summary>
        readonly List<Tuple<string, int>> _offersList = new List<Tuple<string, int>>();
        /// <summary>
        /// Created the first time the ETA list has no adapter. Later refreshes only notify it.
        /// </summary>
        EtaAdapter _etaAdapter;

        /// <summary>
        /// The holding-location offers for _lvEtas: one row per area with its ETA in minutes.
        /// </summary>
        class EtaAdapter : BaseAdapter<Tuple<string, int>>
        {
            readonly Android.App.Activity _activity;
            /// <summary>
            /// Holds the list passed in by reference, so the rows always reflect the fragment's
            /// current _offersList.
            /// </summary>
            readonly List<Tuple<string, int>> _offers;

            public EtaAdapter(Android.App.Activity activity, List<Tuple<string, int>> offers)
            {
                _activity = activity;
                _offers = offers;
            }

            public override Tuple<string, int> this[int position] => _offers[position];

            public override int Count => _offers.Count;

            /// <summary>
            /// Rows have no identity of their own, so the position serves as the id.
            /// </summary>
            public override long GetItemId(int position) => position;

            /// <summary>
            /// Reuses convertView when it is already a TextView and otherwise creates a new one.
            /// Each row is a single line of text.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                var row = convertView as TextView ?? new TextView(_activity);
                // Shows the area name, a space, then the ETA followed by the singular or plural
                // unit string. Only ETAs above 1 use the plural: ("A", 3) gets mins, while ("B",
                // 1) and ("C", 0) get min.
                row.Text = $"{_offers[position].Item1} {_offers[position].Item2}{_activity.Resources.GetString(_offers[position].Item2 > 1 ? Resource.String.mins : Resource.String.min)}";
                return row;
            }
        }

        /// <summary>
        /// A new pickup keeps the booking's destination on screen; UpdateUI sets the rest.
        /// </summary>
        private void LockDestinationLayout()
        {
            // Without a destination there is nothing to keep on screen, so the views are left
            // alone.
            if (CurBooking?.Destination == null)
                return;
            // Called from the service-details callback, so the view changes are marshalled to the
            // UI thread.
            Activity?.RunOnUiThread(() =>
            {
                _llShowDestination.Visibility = ViewStates.Gone;
                _rlDestinationDetails.Visibility = ViewStates.Visible;
            });
        }

        /// <summary>
        /// A serviced area offers the booking options, any other the non-serviced message; the
        /// carousel's features follow in UpdateUI.
        /// </summary>
        private void CalculateFeatureAvailability(ServiceDetails details)
        {
            // Only the IsServiced flag of the details is used here.
            EnableDisableServicedComponents(details.IsServiced);
        }

        /// <summary>
        /// Shows exactly one of the two booking-option panels and sets the carousel and both
        /// booking buttons to match, all on the UI thread.
        /// </summary>
        private void EnableDisableServicedComponents(bool enable)
        {
            Activity?.RunOnUiThread(() =>
            {
                _llServicedAreaBookingOptions.Visibility = enable ? ViewStates.Visible : ViewStates.Gone;
                _llNonServicedAreaBookingOptions.Visibility = enable ? ViewStates.Gone : ViewStates.Visible;
                EnableDisableButtons(enable);
            });
        }

        private void OnBookingHistoryChanged(object sender, EventArgs e)
        {
            // While a booking is being submitted, history changes are ignored so the status screen
            // is not opened in the middle of the submission.
            if (_submittingBooking)
                return;

            // Reacts only when this fragment is the visible home screen.
            if (FragmentsManager.Instance.IsHomeFragmentVisible((AppCompatActivity)Activity))
            {
                lock (_bookingDetailsLock)
                {
                    // _canLoadDetails acts as a one-shot gate. After it is cleared below, later
                    // history events open nothing until OnResume sets it again.
                    if (!_canLoadDetails)
                        return;
                }

                // At least one current booking opens the booking status screen. Null history or an
                // empty list leaves the user on the map.
                if (GlobalBookerModel.Instance.BookingHistory?.CurrentBookings?.Count > 0)
                {
                    lock (_bookingDetailsLock)
                    {
                        _canLoadDetails = false;
                    }

                    StartActivity(new Intent(Activity, typeof(BookingStatusActivity)));
                }
            }
        }

        private void OnClearBooking(object sender, EventArgs e)
        {
            // Nothing happens when there is no booking. Otherwise the booking and both destination
            // views are dropped.
            if (CurBooking != null)
            {
                CurBooking = null;
                _llShowDestination.Visibility = ViewStates.Gone;
                _rlDestinationDetails.Visibility = ViewStates.Gone;
                // Tells the next OnResume to rebuild the feature carousel and recenter on the
                // device location.
                _performReverseGeocodeOnLoad = true;
            }
        }

        private void OnLocationUpdate(object sender, EventArgs e)
        {
            // Follows device location updates only while the last camera move came from the
            // location button and not from a search. A map gesture clears _mapMoveByLocationButton
            // in OnCameraMoveStarted.
            if (_mapMoveBySearch || !_mapMoveByLocationButton)
                return;
            UpdateCurrentLocation();
        }

        private void EnableDisableButtons(bool enable)
        {
            // One chained assignment gives the carousel and both booking buttons the same enabled
            // state.
            _rvCarousel.Enabled =
                _btnBookNow.Enabled =
                    _btnBookLater.Enabled = enable;
        }

        public override void OnResume()
        {
            base.OnResume();

            lock (_bookingDetailsLock)
            {
                // The booking-details fragment reference is dropped under the same lock that
                // guards _canLoadDetails.
                _bookingDetailsFragment = null;
            }

            // Re-arms the per-visit flags: payment updates resume, nearby-car polling is allowed
            // and the status screen may be opened again.
            _skipPaymentMethodUpdate = false;
            _checkNearbyCars = true;
            _canLoadDetails = true;

            // Replays a booking-history change that was deferred while the fragment was away. The
            // replay happens once, and the flag is then cleared.
            if (_forceOnbookingHistoryChanged)
                OnBookingHistoryChanged(null, null);
            _forceOnbookingHistoryChanged = false;

            if (_map != null)
            {
                // Only when a booking was cleared, and only once the map exists. Otherwise the
                // flag stays set for a later resume.
                if (_performReverseGeocodeOnLoad)
                {
                    List<BookingFeature> bookingFeatures = new List<BookingFeature>();
                    if(GlobalBookerModel.Instance.AppConfiguration?.BookingFeatures != null)
                    {
                        // Each configured feature is copied through Clone, so the carousel works
                        // on its own objects rather than the configuration's.
                        foreach (BookingFeature feature in GlobalBookerModel.Instance.AppConfiguration?.BookingFeatures)
                        {
                            bookingFeatures.Add(feature.Clone() as BookingFeature);
                        }
                    }
                    _bookingFeatures?.Clear();
                    // The carousel list is refilled sorted by Order, so features with orders 3, 1
                    // and 2 appear as 1, 2, 3.
                    _bookingFeatures?.AddRange(bookingFeatures?.OrderBy(bf => bf.Order).ToList());
                    // Views and scroll state are cleared before notifying, so no old cards or
                    // scroll position carry over.
                    _rvCarousel?.RemoveAllViews();
                    _onScrollListener?.Reset();
                    _carousalCardAdapter.NotifyDataSetChanged();
                    _performReverseGeocodeOnLoad = false;

                    // Recenters on the last known location. When the camera settles, OnCameraIdle
                    // geocodes a fresh pickup.
                    UpdateCurrentLocation(true);
                }
            }

            string disclaimerInformation = GlobalBookerModel.Instance.DisclaimerData;
            // A non-blank disclaimer text shows a new disclaimer dialog on each resume.
            if (!string.IsNullOrWhiteSpace(disclaimerInformation))
            {
                var disclaimerDialog = new DialogFragments.DisclaimerDialogFragment();
                disclaimerDialog.Show(ParentFragmentManager, "disclaimer");
            }
        }

        public override void OnPause()
        {
            // Clearing this flag makes the next UpdateNearbyCars run return without rescheduling
            // itself, which ends the polling loop.
            _checkNearbyCars = false;

            // HOUSE KEEPING
            if (GlobalBookerModel.Instance.BookingHistory != null)
                GlobalBookerModel.Instance.BookingHistory.BookingHistoryChanged -= OnBookingHistoryChanged;

            base.OnPause();
        }

        public override void OnDestroyView()
        {
            // The split-payment prompts subscribed in OnCreateView end with the view: a home screen
            // that is gone neither answers them nor stops the live one from hearing them.
            GlobalBookerModel.Instance.OnPromptForSplitPaymentBooking -= OnPromptForSplitPaymentBooking;
            GlobalBookerModel.Instance.OnLogonPromptForSplitPaymentBooking -= OnOnLogonPromptForSplitPaymentBooking;
            base.OnDestroyView();
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            // A null map leaves the fragment without _map, and none of the setup below runs.
            if (googleMap == null)
                return;

            _map = googleMap;

            // The fragment itself handles the camera idle, move-start, move and location-button
            // events.
            _map.SetOnCameraIdleListener(this);
            _map.SetOnCameraMoveStartedListener(this);
            _map.SetOnCameraMoveListener(this);
            _map.SetOnMyLocationButtonClickListener(this);


            //No rotations
            googleMap.UiSettings.CompassEnabled = false;
            // Compass and tilt are turned off so the map stays flat and north-up for choosing a
            // pickup.
            googleMap.UiSettings.TiltGesturesEnabled = false;

            //Set for the user location view
            googleMap.UiSettings.MyLocationButtonEnabled = true;

            // Turns on the device location layer that the location button recenters to.
            googleMap.MyLocationEnabled = true;

            GlobalBookerModel model = GlobalBookerModel.Instance;
            LatLng location = new LatLng(model.LastLocation.Latitude, model.LastLocation.Longitude);
            // A fix counts as poor when it has no accuracy, reports accuracy exactly 100, or comes
            // from the provider with that name. Any of these shows the poor-GPS warning.
            if (model.LastLocation?.HasAccuracy == false || 
                model.LastLocation?.Accuracy == 100 ||
                string.CompareOrdinal(model.LastLocation?.Provider, "LORRIRIALocationProvider") == 0)
            {
                lock (_gpsDialogLock)
                {
                    // If a warning is already open, OnMapReady returns here. The camera move,
                    // campaign lookup and polling start below are then skipped for this call.
                    if (_showingGPSDialog)
                        return;
                    _showingGPSDialog = true;
                }

                //Show Poor GPS Warning
                var lorririaAlertDialog = new LORRIRIAAlertDialogFragment(
                        Resources.GetString(Resource.String.pickup_address),
                        !string.IsNullOrWhiteSpace(GlobalBookerModel.Instance.AppConfiguration?.PoorGPSServiceRequestMessage)
                            ? GlobalBookerModel.Instance.AppConfiguration?.PoorGPSServiceRequestMessage
                            : Resources.GetString(Resource.String.pickup_address_confirm_message),
                                    () =>
                                    {
                                        // The dialog's callback clears the flag, so a later poor
                                        // fix can warn again.
                                        lock (_gpsDialogLock)
                                        {
                                            _showingGPSDialog = false;
                                        }
                                    });
                // Not cancelable, so back presses and outside touches cannot close the dialog.
                lorririaAlertDialog.Cancelable = false;
                lorririaAlertDialog.Show(ParentFragmentManager, "Bad GPS");
            }

            // moves camera
            var camera = CameraPosition.InvokeBuilder();
            camera.Target(location);
            // Uses the configured zoom when it is above zero and otherwise 15; a missing
            // configuration also gives 15. A configured 17 zooms to 17, and 0 zooms to 15.
            camera.Zoom(model.AppConfiguration?.DefaultBookingAcceptZoomLevel > 0 ? (int)model.AppConfiguration?.DefaultBookingAcceptZoomLevel : 15);
            CameraPosition target =
                camera.Build();
            var camUpdate = CameraUpdateFactory.NewCameraPosition(target);
            // Jumps without animation on first display. Unlike UpdateCurrentLocation, this does
            // not animate.
            googleMap.MoveCamera(camUpdate);

            // Promotion details for the last location are passed to
            // ShowHidePromotionCampaignDetails, which shows or hides the ad banner.
            model.RetrieveCampaignDetials(
                new GEOLocation
                {
                    Latitude = model.LastLocation.Latitude,
                    Longitude = model.LastLocation.Longitude
                },
                details => ShowHidePromotionCampaignDetails(details));

            // The Handler is created on the thread running OnMapReady. Posting starts
            // UpdateNearbyCars, which then reschedules itself.
            _nearbyCarHandler = new Handler();
            _nearbyCarRunnable = new Runnable(UpdateNearbyCars);
            _nearbyCarHandler.Post(_nearbyCarRunnable);
        }

        private void ShowHidePromotionCampaignDetails(PromotionCampaignDetails details)
        {
            // The details are stored even when null, so the fragment always holds the latest
            // campaign answer.
            _promotionCampaignDetails = details;
            if (details == null || details?.PromotionAdsEnabled == false)
            {
                _llPromotionAdLayout.Visibility = ViewStates.Gone;
            }
            else
            {
                // Heading and body are joined by a space and trimmed. A heading with a null body
                // still shows the heading alone, and two empty parts give an empty text, which
                // hides the banner.
                var promotionDetailsString = (details.PromotionCampaignHeading + " " + details.PromotionCampaignBody).Trim();
                _llPromotionAdLayout.Visibility = 
                    string.IsNullOrWhiteSpace(promotionDetailsString) 
                        ? ViewStates.Gone
                        : details.PromotionAdsEnabled
                                ? ViewStates.Visible
                                : ViewStates.Gone;
                _txtPromotionAdLabel.Text = promotionDetailsString;
            }
        }

        private void UpdateBookingWithPickup(Action<BookingDetails, string, bool> callbackAction)
        {
            // While the lookup runs, the ETA label shows the checking message and booking stays
            // disabled.
            Activity?.RunOnUiThread(() =>
            {
                _lblEtaMins.Text = Resources.GetString(Resource.String.checking_address);
                _btnBookNow.Enabled = false;

                _btnBookLater.Enabled = false;
                EnableDisableButtons(false);
            });

            var model = GlobalBookerModel.Instance;
            // _bookingAddress holds either an Address or a BookingLocation. Only an exact Address
            // is used directly; anything else is cast to BookingLocation and its Address is taken.
            Address address = _bookingAddress.GetType() == typeof(Address)
                                 ? (Address)_bookingAddress
                                 : ((BookingLocation)_bookingAddress).Address;

            // Data fields stay marked unchecked until the service lookup answers with details for
            // this address; then they count as checked once every mandatory one is filled.
            _dataFieldsChecked = false;
            model.GetServiceDetails(address?.GEOLocation, false, details =>
            {
                // The booking is built from the details, or only its pickup moved, before they
                // are stored here.
                if (details != null)
                    new ServiceDetailsHandler { homeFragment = this, model = model }.ApplyServiceDetails(details);
                // Null details are stored too, so _serviceDetails always matches the last lookup.
                _serviceDetails = details;

                // A pickup different from the last one that got details keeps the booking's
                // destination visible.
                if (!_bookingAddress.Equals(_previousBookingAddress))
                    LockDestinationLayout();

                // Any pending poll is removed and one is posted after the interval: 3000 ms when
                // the ApplicationId equals that one identifier, otherwise 15000 ms.
                _nearbyCarHandler.RemoveCallbacks(_nearbyCarRunnable);
                int nearbyCarsCheckInterval = "00000000-0000-0000-0000-000000000001" == model.AppConfiguration?.ApplicationId
                    ? 3000 : 15000;
                _nearbyCarHandler.PostDelayed(_nearbyCarRunnable, nearbyCarsCheckInterval);

                // This runs even when details are null. In that case the else branch below queues
                // a later UI action that disables the buttons again, and it runs after this one.
                Activity?.RunOnUiThread(() =>
                {
                    // The ETA label gets EtaDescription of the current _eta as spannable text.
                    _lblEtaMins.SetText(EtaDescription(_eta), TextView.BufferType.Spannable);
                    _btnBookNow.Enabled = true;
                    _btnBookLater.Enabled = true;
                    _checkNearbyCars = true;
                    EnableDisableButtons(true);
                });
                if (details != null)
                {
                    CalculateFeatureAvailability(details);
                    // The serviced area's landmark is copied onto the geocoded address and, when
                    // present, onto the booking's pickup address.
                    if (_bookingAddress is Address)
                    {
                        ((Address)_bookingAddress).Landmark = details.Landmark;
                        if ((CurBooking?.Pickup?.Address ?? null) != null)
                        {
                            CurBooking.Pickup.Address.Landmark = details.Landmark;
                        }
                    }
                    else
                    {
                        // For a BookingLocation, both the landmark and a clone of the details'
                        // zone are applied.
                        BookingLocation bookingLocation =
                             (BookingLocation)_bookingAddress;
                        bookingLocation.Address.Landmark = details.Landmark;
                        bookingLocation.Zone = details.Zone.Clone() as Zone;
                    }

                    // The callback runs only the first time details arrive for a given address. It
                    // receives nulls and false, and the callers only refresh the UI.
                    if (!Equals(_bookingAddress, _previousBookingAddress))
                    {
                        _previousBookingAddress = _bookingAddress;
                        callbackAction?.Invoke(null, null, false);
                    }
                    // Data fields are re-checked before UpdateUI so the refresh reflects the new
                    // details.
                    CheckDataFields();
                    UpdateUI();
                }
                else
                {
                    // No details means the pickup is treated as unserviced: the unserviced panel
                    // and message are shown and booking stays disabled.
                    EnableDisableServicedComponents(false);
                    Activity?.RunOnUiThread(() =>
                    {
                        _lblEtaMins.Text = Resources.GetString(Resource.String.not_servicing_lower_case);
                        _btnBookNow.Enabled = false;

                        _btnBookLater.Enabled = false;
                    });
                }
            });
        }

        private void UpdateTimeZone()
        {
            // An as-soon-as-possible booking resolves the time zone for now; any other type uses
            // its requested UTC date. The result is written to TimeZoneInfo when the callback
            // returns.
            Utils.Utils.Instance.GetTimeZone(CurBooking.Pickup.Address.GEOLocation, CurBooking.RequestedDateType == BookingDateType.NextAvailable ? DateTime.UtcNow : CurBooking.RequestedDateUTC.Value, zone => CurBooking.TimeZoneInfo = zone);
        }

        public bool OnMyLocationButtonClick()
        {
            // Marks the camera as following the device, so OnLocationUpdate keeps recentering
            // until a gesture moves the map.
            _mapMoveByLocationButton = true;

            // Returning true consumes the click, so the map's own recentering does not also run.
            return UpdateCurrentLocation(true);
        }
        private bool UpdateCurrentLocation(bool userLocationClicked = false)
        {
            GlobalBookerModel model = GlobalBookerModel.Instance;
            LatLng location = new LatLng(model.LastLocation.Latitude, model.LastLocation.Longitude);
            // Same poor-fix test as in OnMapReady. Here an open warning only suppresses a second
            // dialog, and the camera still moves.
            if (model.LastLocation?.HasAccuracy == false || 
                model.LastLocation?.Accuracy == 100 ||
                string.CompareOrdinal(model.LastLocation?.Provider, "LORRIRIALocationProvider") == 0)
            {
                bool show = true;
                lock (_gpsDialogLock)
                {
                    if (_showingGPSDialog)
                        show = false;
                    // The flag is set whether or not a dialog is shown. It is cleared only by a
                    // dialog's callback.
                    _showingGPSDialog = true;
                }
                if (show)
                {
                    //Show Poor GPS Warning
                    var lorririaAlertDialog = new LORRIRIAAlertDialogFragment(
                        Resources.GetString(Resource.String.pickup_address),
                        !string.IsNullOrWhiteSpace(GlobalBookerModel.Instance.AppConfiguration?.PoorGPSServiceRequestMessage)
                            ? GlobalBookerModel.Instance.AppConfiguration?.PoorGPSServiceRequestMessage
                            : Resources.GetString(Resource.String.pickup_address_confirm_message),
                                    () =>
                                    {
                                        lock (_gpsDialogLock)
                                        {
                                            _showingGPSDialog = false;
                                        }
                                    });
                    lorririaAlertDialog.Cancelable = false;
                    lorririaAlertDialog.Show(ParentFragmentManager, "Bad GPS");
                }
            }

            // moves camera
            var camera = CameraPosition.InvokeBuilder();
            camera.Target(location);
            // Same zoom rule as in OnMapReady: the configured level above zero, otherwise 15.
            camera.Zoom(model.AppConfiguration?.DefaultBookingAcceptZoomLevel > 0 ? (int)model.AppConfiguration?.DefaultBookingAcceptZoomLevel : 15);
            CameraPosition target =
                camera.Build();
            var camUpdate = CameraUpdateFactory.NewCameraPosition(target);
            // Animates rather than jumps. Does nothing when the map is not ready yet.
            _map?.AnimateCamera(camUpdate);

            return true;
        }

        private void UpdateNearbyCars()
        {
            System.Diagnostics.Debug.WriteLine("UpdateNearbyCars");
            // Removes pending runs first, so only the one posted below stays scheduled.
            _nearbyCarHandler.RemoveCallbacks(_nearbyCarRunnable);
            // Polling stops here when OnPause has cleared the flag.
            if (!_checkNearbyCars)
                return;

            GlobalBookerModel model = GlobalBookerModel.Instance;
            Activity?.RunOnUiThread(() =>
            {
                _etaProgressBar.Visibility = ViewStates.Visible;
                _lblEtaMins.Visibility = ViewStates.Gone;
            });

            _etaProgressBar.Visibility = ViewStates.Visible;

            GEOLocation location = null;
            // Works on a clone of the pickup coordinates, so later pickup changes do not alter the
            // request.
            if (CurBooking?.Pickup != null)
                location = CurBooking.Pickup?.Address?.GEOLocation?.Clone() as GEOLocation;

            // Without a valid pickup, no request is made and the poll is simply retried after
            // NearbyCarsCheckInterval.
            if (location == null || !location.IsValidLocation())
            {
                _nearbyCarHandler.PostDelayed(_nearbyCarRunnable, NearbyCarsCheckInterval);
            }
            else
            {
                // The nearest-vehicle lookup is made for the pickup only. Its answer is applied on
                // the UI thread.
                model.RetrieveNearestVehicles(
                    location,
                    null,
                    null,
                    data =>
                    {
                        // A missing or unserviced answer clears the map instead.
                        if (data?.IsServiced ?? false)
                        {
                            Activity?.RunOnUiThread(() =>
                            {
                                // The nearest car's ETA and the car markers.
                                new NearbyVehiclesUpdate { homeFragment = this, data = data }.Apply();

                                // near by car etas
                                ListView list = _lvEtas;
                                OperatingHours operatingHours;
                                // A later-pickup schedule other than "SpecificDate" picks the
                                // operating hours by its key; otherwise they are chosen by the
                                // weekday of the requested pickup, or of now if none, in local time.
                                if (GlobalBookerModel.Instance.BookingPickupLaterSchedule != null &&
                                    string.Compare(GlobalBookerModel.Instance.BookingPickupLaterSchedule.Key,
                                        "SpecificDate") != 0)
                                {
                                    // Takes the first operating-hours entry whose day type equals
                                    // the schedule key.
                                    operatingHours = GlobalBookerModel.Instance.AppConfiguration.OperatingHours
                                        .Where(oh =>
                                            oh.DayType == GlobalBookerModel.Instance.BookingPickupLaterSchedule.Key)
                                        .OrderBy(oh => oh.DayType).Take(1).FirstOrDefault();
                                }
                                else
                                {
                                    // DayOfWeek.ToString gives the weekday name, so a requested
                                    // time that falls on a Tuesday in local time selects the
                                    // Tuesday entry.
                                    operatingHours = GlobalBookerModel.Instance.AppConfiguration.OperatingHours.Where(oh => oh.DayType == (CurBooking?.RequestedDateUTC ?? DateTime.UtcNow).ToLocalTime().DayOfWeek.ToString()).FirstOrDefault();
                                }
                                
                                bool pickupLaterEnabled = false;
                                if (operatingHours != null && operatingHours.OperatingNonOperatingHours.FirstOrDefault(ONOH => ONOH.Type == OperatingNonOperatingCategory.Operating) != null)
                                {
                                    TimeSpan pickupTimeSpan = (CurBooking?.RequestedDateUTC ?? DateTime.UtcNow).ToLocalTime().TimeOfDay;
                                    // True when the local time of day lies within any operating
                                    // window from Time to Time plus Period minutes, both ends
                                    // included. With 08:00 and 600 minutes, 17:30 qualifies and
                                    // 18:01 does not.
                                    pickupLaterEnabled = operatingHours.OperatingNonOperatingHours
                                        .Where(ONOH => ONOH.Type == OperatingNonOperatingCategory.Operating)
                                        .OrderBy(ONOH => ONOH.Time).Any(ONOH => pickupTimeSpan >= ONOH.Time && pickupTimeSpan <= (ONOH.Time + TimeSpan.FromMinutes(ONOH.Period)));
                                }

                                //Setup Etas
                                //Initial
                                _etaProgressBar.Visibility = ViewStates.Gone;
                                _lblEtaMins.Visibility = data.IsServiced ? ViewStates.Visible : ViewStates.Gone;

                                //Part 1 text, ETA Number part 2 text 
                                string fulfillmentMessageString = Resources.GetString(Resource.String.nearby_car_fulfillment_message);

                                // Only AllocatedByHolding and HoldingLocation change the display.
                                // IdleVehicle and other options leave the ETA label as
                                // NearbyVehiclesUpdate set it.
                                switch (data?.FulfillmentOption ?? null)
                                {
                                    case FulfillmentOptions.AllocatedByHolding:
                                    {
                                        _lblEtaMins.Text = data.HoldingETADetails;
                                        break;
                                    }
                                    case FulfillmentOptions.IdleVehicle:
                                    {
                                        // do nothing
                                        break;
                                    }
                                    case FulfillmentOptions.HoldingLocation:
                                    {
                                        // Load Holding Location Message
                                        lock (_dataLock)
                                        {
                                            // The reload runs only for a holding location with a
                                            // new hash. A repeated hash breaks out of the switch
                                            // and releases the lock.
                                            if (data.HoldingLocation != null &&
                                                (_holdingLocationHash == null ||
                                                 string.Compare(_holdingLocationHash, data.HoldingLocation.Hash) != 0))
                                            {
                                                _holdingLocationHash = data.HoldingLocation.Hash;
                                            }
                                            else
                                            {
                                                break;
                                            }

                                            // load image
                                            if (!string.IsNullOrEmpty(data?.HoldingLocation?.ImagePath))
                                            {
                                                // The image is loaded asynchronously, scaled to fit
                                                // the screen size and centered inside the view.
                                                Picasso.With(this.Context)
                                                    .Load(data?.HoldingLocation?.ImagePath)
                                                    .Resize(Utils.Utils.ScreenSize.X, Utils.Utils.ScreenSize.Y)
                                                    .CenterInside()
                                                    .Into(_ivHoldingLocation);
                                            }

                                            if (GlobalBookerModel.Instance.AppConfiguration?.ApplicationId == "00000000-0000-0000-0000-000000000002")
                                            {
                                                // For that one ApplicationId the image is made
                                                // invisible, which keeps its layout space.
                                                _ivHoldingLocation.Visibility = ViewStates.Invisible;
                                            }

                                            // Load Message
                                            _holdingLocationViewGroup.Visibility = ViewStates.Visible;

                                            // check within geofence
                                            _withinGeoFence = data.IsWithinPreBookingRadius && pickupLaterEnabled;

                                            if (_revertToDailyButton != null)
                                            {
                                                // A PreFulfillment location on a future booking
                                                // shows the holding ETA and message. Otherwise the
                                                // message is shown only inside the geofence.
                                                if (string.Compare(data.HoldingLocation.Type, "PreFulfillment") == 0 && CurBooking.RequestedDateType == BookingDateType.FutureBooking)
                                                {
                                                    _lblEtaMins.Text = data.HoldingETADetails;
                                                    _revertToDailyText.Text = data.HoldingLocation.Message;
                                                }
                                                else if (_withinGeoFence)
                                                {
                                                    _revertToDailyText.Visibility = ViewStates.Visible;
                                                    _revertToDailyText.Text = data.HoldingLocation.Message;
                                                }
                                            }

                                            // Offers are grouped by consecutive area name, keeping
                                            // the lowest ETA in each run; a run is added only when
                                            // the next area differs, and the last run is added
                                            // after the loop. For areas A(5), A(3), B(7), (A, 3)
                                            // and (B, 7) are added.
                                            if (data.HoldingLocation.OffersList?.Count () > 0)
                                            {
                                                // The list is cleared before rebuilding because the
                                                // adapter reads this same list.
                                                _offersList.Clear();
                                                HoldingOffer previousLocationAdded = null;
                                                foreach (HoldingOffer offer in data.HoldingLocation.OffersList)
                                                {
                                                    if (previousLocationAdded == null)
                                                    {
                                                        previousLocationAdded = offer;
                                                    }
                                                    else
                                                    {
                                                        if (string.Compare(previousLocationAdded.Area?.Name, offer.Area?.Name) != 0)
                                                        {
                                                            _offersList.Add(new Tuple<string, int>(previousLocationAdded.Area?.Name, previousLocationAdded.ETA));
                                                            previousLocationAdded = offer;
                                                        }
                                                        else if (string.Compare(previousLocationAdded.Area?.Name, offer.Area?.Name) == 0)
                                                        {
                                                            // Within a run of one area, the lower ETA wins. On a
                                                            // tie the earlier offer is kept.
                                                            if (previousLocationAdded.ETA > offer.ETA)
                                                            {
                                                                previousLocationAdded = offer;
                                                            }
                                                        }
                                                    }
                                                }
                                                // Adds the last run, which the loop never reaches
                                                // because no later area closes it.
                                                if (previousLocationAdded != null)
                                                    _offersList.Add(new Tuple<string, int>(previousLocationAdded.Area?.Name, previousLocationAdded.ETA));
                                            }

                                            // The first time, the adapter is created around
                                            // _offersList. After that, notifying is enough.
                                            if (list.Adapter == null)
                                            {
                                                _etaAdapter = new EtaAdapter(Activity, _offersList);
                                                list.Adapter = _etaAdapter;
                                                _lvEtas.Adapter = _etaAdapter;
                                            }
                                            else
                                            {
                                                _etaAdapter.NotifyDataSetChanged();
                                            }
                                        }

                                        break;
                                    }
                                    default:
                                    {
                                        // do nothing
                                        break;
                                    }
                                };
                            });
                        }
                        else
                        {
                            Activity?.RunOnUiThread(() =>
                            {
                                // Clears the map's markers and other overlays when the pickup is
                                // not serviced.
                                _map?.Clear();
                            });
                        }
                    });

                // The next poll is scheduled now, without waiting for the response to arrive.
                _nearbyCarHandler.PostDelayed(_nearbyCarRunnable, NearbyCarsCheckInterval);
            }
        }

        public void OnCameraMove()
        {
            // While the map moves, a spinner replaces the pin and the address is blanked, unless
            // _ignoreClearAddress is set.
            _progressBar.Visibility = ViewStates.Visible;
            _imgUserLocation.Visibility = ViewStates.Gone;
            if (!_ignoreClearAddress)
                _txtPickAddress.Text = string.Empty;
        }

        public void OnCameraMoveStarted(int reason)
        {
            // Only user gestures end location following. Animations and developer moves keep it.
            if (reason == REASON_GESTURE)
            {
                _mapMoveByLocationButton = false;
            }
        }

        public void OnCameraIdle()
        {
            // A move caused by a search already has its address. The flag is consumed and this
            // single idle is skipped.
            if (_mapMoveBySearch)
            {
                _mapMoveBySearch = false;
                return;
            }

            GlobalBookerModel model = GlobalBookerModel.Instance;
            GEOLocation location = new GEOLocation { Latitude = _map.CameraPosition.Target.Latitude, Longitude = _map.CameraPosition.Target.Longitude };

            // Home and roaming locations use different geocoders.
            bool isHome = model.IsHomeLocation(location);

            // Home and roaming areas use separate geocoders.
            if (isHome)
            {
                _homeGeocodeService?.ReverseGeocode(
                    location,
                    address => Activity?.RunOnUiThread(() =>
                    {
                        // A null geocode result becomes an empty Address, so the cast and the
                        // later service lookup still have an object. A successful result is
                        // cloned.
                        _bookingAddress = address != null ? address.Clone() as Address : new Address();
                        _txtPickAddress.Text = ((Address)_bookingAddress).HomeScreenAddress;
                        UpdateBookingWithPickup((booking, s, arg3) =>
                        {
                            UpdateUI();
                        });
                    }));
            }
            else
            {
                // Without a roaming geocoder, a non-home pickup is treated as unserviced. The
                // booking's pickup is reset to an empty BookingLocation and its destination is
                // dropped.
                if (_roamingGeocodeService != null)
                    _roamingGeocodeService.ReverseGeocode(
                        location,
                        address => Activity?.RunOnUiThread(() =>
                        {
                            _bookingAddress = address != null ? address.Clone() as Address : new Address();
                            _txtPickAddress.Text = ((Address)_bookingAddress).HomeScreenAddress;
                            UpdateBookingWithPickup((booking, s, arg3) =>
                            {
                                UpdateUI();
                            });
                        }));
                else
                {
                    Activity?.RunOnUiThread(() =>
                    {
                        _progressBar.Visibility = ViewStates.Gone;
                        _imgUserLocation.Visibility = ViewStates.Visible;
                        _llNonServicedAreaBookingOptions.Visibility = ViewStates.Visible;
                        _llServicedAreaBookingOptions.Visibility = ViewStates.Gone;
                        if (CurBooking != null)
                        {
                            CurBooking.Pickup = new BookingLocation();
                            CurBooking.Destination = null;
                        }
                        _txtPickAddress.Text = string.Empty;
                        UpdateUI();
                    });
                }
            }
        }

        private void SetRemarks(bool isHome)
        {
            // Pickup remarks and booking defaults both come from the home or the roaming set,
            // depending on the pickup.
            List<NameIdentifierPair> remarksTemp =
                isHome
                    ? GlobalBookerModel.Instance.HomeRemarks?.Pickup?.ToList()
                    : GlobalBookerModel.Instance.RoamingRemarks?.Pickup?.ToList();

            CustomerBookingDefaults customerBookingDefaults =
                isHome
                    ? GlobalBookerModel.Instance.HomeBookingDefaults
                    : GlobalBookerModel.Instance.RoamingBookingDefaults;

            // The list is created once and cleared on each call, so the same instance is reused.
            if (_remarks == null)
                _remarks = new List<NameIdentifierPair>();

            _remarks.Clear();

            // The list always starts with the "none" entry. If free-form remarks are not allowed,
            // including when defaults are missing, that entry is all it holds.
            _remarks.Add(new NameIdentifierPair
            {
                Identifier = "MTICLEARREMARK",
                Name = Resources.GetString(Resource.String.none)
            });

            if (customerBookingDefaults?.AllowFreeFormRemarks != true)
                return;

            if (remarksTemp != null)
                foreach (var remark in remarksTemp)
                    _remarks.Add(remark);

            // With remarks R1 and R2 allowed, the final list is an empty entry, then "none", R1
            // and R2.
            _remarks.Insert(0,
            new NameIdentifierPair
            {
                Identifier = string.Empty,
                Name = string.Empty,
            });
        }

        private void SetBookingFleetAndCarType(FleetDetails fleet, CarType carType, bool checkPaymentType)
        {
            // Does nothing when there is no booking.
            if (CurBooking == null)
                return;

            bool updateFixedFare = false;
            // Passing both as null clears fleet and car type. The fare and payment block below
            // needs both values, so it is skipped.
            if (fleet == null && carType == null)
            {
                updateFixedFare = true;
                CurBooking.CarType = null;
                CurBooking.Fleet = null;
            }
            else
            {
                // The fleet is resolved through the host configuration by identifier, and the car
                // type within that fleet. The booking then gets new pairs built from cloned
                // strings.
                FleetDetails selectedFleet = _hostConfiguration?.GetFleet(fleet?.Identifier);
                CarType selectedCarType = selectedFleet?.FindCarType(carType?.Identifier);

                // Ordinal comparison of identifiers: a changed car type or fleet marks the fare
                // for update.
                if (string.CompareOrdinal(CurBooking?.CarType?.Identifier, selectedCarType?.Identifier) != 0)
                {
                    updateFixedFare = true;
                    CurBooking.CarType = new NameIdentifierPair
                    {
                        Identifier = selectedCarType?.Identifier?.Clone() as string,
                        Name = selectedCarType?.Name?.Clone() as string
                    };
                }

                if (string.CompareOrdinal(CurBooking?.Fleet?.Identifier, selectedFleet?.Identifier) != 0)
                {
                    updateFixedFare = true;

                    CurBooking.Fleet = new NameIdentifierPair
                    {
                        Identifier = selectedFleet?.Identifier?.Clone() as string,
                        Name = selectedFleet?.Name?.Clone() as string
                    };

                    if (_serviceDetails?.FleetSettings != null)
                    {
                        var fleetSetting =
                            _serviceDetails
                                ?.FleetSettings
                                ?.FirstOrDefault(fs =>
                                    string.CompareOrdinal(fs.Identifier, selectedFleet?.Identifier) == 0);

                        // A chosen preferred service is dropped when the new fleet's message
                        // differs. The message and enabled flag then follow the fleet's setting,
                        // and the flag defaults to false.
                        if (CurBooking.IsPreferredService && string.CompareOrdinal(CurBooking.PreferredServiceMessage, fleetSetting?.PreferredServiceMessage) != 0)
                            CurBooking.IsPreferredService = false;
                        CurBooking.PreferredServiceMessage = fleetSetting?.PreferredServiceMessage?.Clone() as string;
                        CurBooking.PreferredServiceEnabled = fleetSetting?.PreferredServiceEnabled ?? false;
                    }
                }
            }

            // Re-pricing and the payment check run only when something changed and both a fleet
            // and a car type were given.
            if (updateFixedFare && carType != null && fleet != null)
            {
                if (CurBooking.Pickup != null && CurBooking.Destination != null)
                {
                    // With both pickup and destination set, the fixed price is reset before a new
                    // estimate is requested.
                    CurBooking.Price?.ResetFixedPrice(true);
                    UpdateEstimate();
                }

                if (checkPaymentType && CurBooking.PaymentMethod != BookingPaymentMethod.None)
                {
                    var fleetSetting =
                            _serviceDetails
                                ?.FleetSettings
                                ?.FirstOrDefault(fs =>
                                    string.CompareOrdinal(fs.Identifier, fleet?.Identifier) == 0);

                    //make sure that we can pay with the varying settings
                    var isValidPaymentForSelectedFleet =
                            fleetSetting
                                ?.PaymentMethods
                                ?.Any(pm => pm == CurBooking.PaymentMethod) == true;

                    if (!isValidPaymentForSelectedFleet && fleetSetting != null)
                    {
                        Activity?.RunOnUiThread(() =>
                        {
                            _progressBar.Visibility = ViewStates.Gone;

                            // The message names the booking's payment method and the fleet's
                            // default method.
                            string error = string.Format(Resources.GetString(Resource.String.invalid_payment_method_for_cartype),
                                                     PaymentMethodName((BookingPaymentMethod)CurBooking?.PaymentMethod),
                                                     PaymentMethodName((BookingPaymentMethod)fleetSetting?.DefaultPaymentMethod));

                            var lorririaAlertDialog = new LORRIRIAAlertDialogFragment(
                                Resources.GetString(Resource.String.payment_type),
                                        error,
                            () =>
                            {
                            });
                            lorririaAlertDialog.Show(ParentFragmentManager, "VerifyPromoCode");
                        });

                        //Force the default payment method
                        SetPaymentMethod((BookingPaymentMethod)fleetSetting?.DefaultPaymentMethod);
                    }
                    else
                        UpdateUI();
                }
                else
                    UpdateUI();

                // A prompt poll refreshes nearby cars for the new fleet and car type.
                // UpdateNearbyCars removes any other pending run first.
                _nearbyCarHandler.Post(_nearbyCarRunnable);
            }
        }

        private void SetPaymentMethod(BookingPaymentMethod paymentMethod)
        {
            // Setting the method already in use changes nothing, not even the features.
            if (CurBooking.PaymentMethod != paymentMethod)
            {
                CurBooking.PaymentMethod = paymentMethod;

                //Handle Changes
                if (paymentMethod != BookingPaymentMethod.Card)
                {
                    // Any method other than card drops the tip and preferred service.
                    if (CurBooking.Tip != null)
                        CurBooking.Tip = null;

                    CurBooking.IsPreferredService = false;
                }
                else
                {
                    // Card payment applies DefaultTip only for home pickups and only when one
                    // exists. It also sets _skipPaymentMethodUpdate, which OnResume clears again.
                    bool isHome = GlobalBookerModel.Instance.IsHomeLocation(CurBooking?.Pickup?.Address?.GEOLocation);
                    if (isHome)
                    {
                        if (DefaultTip != null)
                            CurBooking.Tip = DefaultTip;
                    }

                    _skipPaymentMethodUpdate = true;
                }

                // The booking features are rebound after any method change so the carousel
                // reflects the new payment.
                BindBookingFeatures();
            }
        }
    }
}
