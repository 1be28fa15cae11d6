/*
 * Lets the user pick or view a favourite address on a map, either by typing a search whose
 * suggestions are listed under the field or by reverse geocoding the map centre. The constructor
 * fixes the starting point and picks the home and roaming geocoders. OnCreateView wires the
 * toolbar, search box, suggestion list and map, and GetMapAsync later calls OnMapReady, which
 * places the camera and marker. Typing schedules ShowResults through a handler, and its results
 * replace the suggestion list and refresh the adapter. A tapped suggestion, or the last
 * reverse-geocoded address via Done, goes to the caller's callback together with this fragment.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Com.Google.Maps.Android;
using Google.Android.Material.Card;
using NordeRo.GlobalBooker.Adapters;
using NordeRo.GlobalBooker.CustomControl;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.Networking.GeocodeService;
using NordeRo.GlobalBooker.Networking.GeocodeService.Google;
using NordeRo.GlobalBooker.Networking.GeocodeService.LORRIRIA;

namespace NordeRo.GlobalBooker.Fragments
{
    /// <summary>
    /// Acts as its own map-ready and camera-idle listener, so the map calls back into OnMapReady
    /// and OnCameraIdle once GetMapAsync has been started in OnCreateView.
    /// </summary>
    public class FavoriteAddressFragment : AndroidX.Fragment.App.Fragment, IBackButton, IOnMapReadyCallback, GoogleMap.IOnCameraIdleListener
    {
        #region Variables

        SupportMapFragment _mapFragment;
        /// <summary>
        /// Receives the chosen address plus this fragment. It is called from the Done button and
        /// from suggestion taps, and the fragment never removes itself after calling it.
        /// </summary>
        private readonly Action<Models.Address, FavoriteAddressFragment> _callbackAction;
        private readonly Models.FavoriteLocation _favLocation;
        /// <summary>
        /// Holds the latest reverse-geocode reply and is what Done hands on. Done is enabled only
        /// when that reply has a valid location.
        /// </summary>
        private Models.Address _currentAddress;
        /// <summary>
        /// Holds the favourite's own coordinates, or the model's last known location when the
        /// favourite has none. It positions the marker and, with _filterByCentralPoint, centres the
        /// Google search bounds.
        /// </summary>
        private readonly Models.GEOLocation _locationCentralPoint;
        private Button _btnDone;
        private TextView _lblFragmentTitle;
        private LinearLayout _llSearch;
        private AutoCompleteTextView _txtSearchAddress;
        private View _addressSeparator;
        private LinearLayout _llFavAddressDetails;
        private TextView _lblFavAddress;
        private GoogleMap _map;
        private RecyclerView _rvMatchingAddresses;
        private IGeocodeService _geocodeService;
        private AddressListAdapter _addressListAdapter;
        /// <summary>
        /// Holds suggestions from the latest search. Each reply replaces the whole list under
        /// _matchingAddressesLock, and the list is cleared when the search box empties.
        /// </summary>
        private readonly List<object> _matchingAddresses;
        private readonly object _matchingAddressesLock;
        private string _searchText;
        /// <summary>
        /// The handler and runnable delay searching until a second after typing. The runnable calls
        /// ShowResults.
        /// </summary>
        private readonly Android.OS.Handler _queryHandler;
        private readonly Java.Lang.Runnable _queryRunnable;
        private readonly bool _filterByCentralPoint;
        /// <summary>
        /// Set only when the favourite arrives without coordinates. OnCameraIdle reverse geocodes
        /// the map centre only while it stays set.
        /// </summary>
        private bool _performReverseGeocode;
        private bool _canSearch;
        private bool _canShowDetails;
        private IGeocodeService _homeGeocodeService;
        /// <summary>
        /// Equals the home service when roaming is disabled in the app configuration, so the home
        /// or roaming choice in OnCameraIdle then makes no difference.
        /// </summary>
        private IGeocodeService _roamingGeocodeService;
        private Marker _favMarker;

        #endregion

        #region Constructors

        /// <summary>
        /// The favourite is used through its Clone, and an empty FavoriteLocation stands in when
        /// none is given. The central point and the reverse-geocode flag are read from the caller's
        /// favLocation, not the clone. For example, a favourite whose Address has no GEOLocation
        /// starts at the last known location and gets its address from the map centre.
        /// </summary>
        public FavoriteAddressFragment(bool canSearch, bool canShowDetails, Models.FavoriteLocation favLocation, IGeocodeService geocodeService, Action<Models.Address, FavoriteAddressFragment> callbackAction, bool filterByCentralPoint = false)
        {
            _canSearch = canSearch;
            _canShowDetails = canShowDetails;
            _favLocation = favLocation != null ? favLocation.Clone() as Models.FavoriteLocation : new Models.FavoriteLocation();
            _locationCentralPoint = favLocation?.Address?.GEOLocation ?? new Models.GEOLocation { Latitude = Models.GlobalBookerModel.Instance.LastLocation.Latitude, Longitude = Models.GlobalBookerModel.Instance.LastLocation.Longitude };
            if (favLocation?.Address?.GEOLocation == null)
                _performReverseGeocode = true;

            _geocodeService = geocodeService;
            _callbackAction = callbackAction;
            _filterByCentralPoint = filterByCentralPoint;

            _matchingAddressesLock = new object();
            lock (_matchingAddressesLock)
            {
                _matchingAddresses = new List<object>();
            }

            _queryHandler = new Android.OS.Handler();
            _queryRunnable = new Java.Lang.Runnable(ShowResults);

            _homeGeocodeService = Models.GlobalBookerModel.Instance.HomeGeocodeService;
            _roamingGeocodeService = Models.GlobalBookerModel.Instance.AppConfiguration.RoamingEnabled ? Models.GlobalBookerModel.Instance.RoamingGeocodeService : _homeGeocodeService;
        }

        /// <summary>
        /// Returns a random seven-digit string from 1000000 to 9999998, because Random.Next
        /// excludes its upper bound. A new token is given to the Google service on every
        /// OnCreateView.
        /// </summary>
        private string SessionToken()
        {
            var rand = new Random();
            return rand.Next(1000000, 9999999).ToString();
        }

        #endregion

        #region Overrides

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // This is an exact-type check, so a subclass of GoogleGeocodeAddressService gets
            // neither bounds nor session token. The same kind of check decides the branches in
            // ShowResults and the suggestion callback.
            if (_geocodeService.GetType() == typeof(GoogleGeocodeAddressService))
            {
                // Search is biased to a box around the favourite or last location only when
                // _filterByCentralPoint is set. Otherwise Bounds falls back to the configured city
                // centre.
                var bounds = Bounds(_filterByCentralPoint ? _locationCentralPoint : null);
                (_geocodeService as GoogleGeocodeAddressService).SetGeocodeClient(null, bounds);
                (_geocodeService as GoogleGeocodeAddressService).SessionToken = SessionToken();
            }
            // Fetched once here and captured by the EditorAction handler below. HideKeyboard
            // fetches its own instance.
            var imm = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);

            var view = inflater.Inflate(Resource.Layout.FavoriteAddressFragment, null);
            

            var toolbar = view.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);

            toolbar?.SetBackgroundColor(new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));

            (Activity as AppCompatActivity).SetSupportActionBar(toolbar);
            ActionBar actionBar = (Activity as AppCompatActivity).SupportActionBar;
            actionBar.SetDisplayHomeAsUpEnabled(true);

            toolbar.NavigationClick += (sender, args) => { OnBackButtonClick(); };

            //Done Button
            _btnDone = view.FindViewById<Button>(Resource.Id.btnDone);
            // Done starts disabled and is enabled only by a reverse-geocode reply with a valid
            // location. It is hidden when neither search nor details are shown.
            _btnDone.Enabled = false;
            _btnDone.Visibility = !(_canSearch || _canShowDetails) ? ViewStates.Gone : ViewStates.Visible;
            _btnDone.Click += (sender, args) =>
            {
                _callbackAction?.Invoke(_currentAddress, this);
            };

            _lblFragmentTitle = view.FindViewById<TextView>(Resource.Id.lblTitle);
            // Falls back to the generic favourite-address string when the favourite's name is
            // null, empty or whitespace.
            _lblFragmentTitle.Text = string.IsNullOrWhiteSpace(_favLocation?.Name?.Trim()) ? Resources.GetString(Resource.String.favourite_address) : _favLocation.Name.Trim();

            _llSearch = view.FindViewById<LinearLayout>(Resource.Id.llSearch);
            _llSearch.Visibility = _canSearch ? ViewStates.Visible : ViewStates.Gone;
            
            _txtSearchAddress = view.FindViewById<AutoCompleteTextView>(Resource.Id.txtSearchAddress);
            _txtSearchAddress.Hint = Resources.GetString(Resource.String.search);
            _txtSearchAddress.TextChanged += (sender, args) =>
            {
                // Any non-empty text schedules a search, including whitespace. For example, typing
                // a single space stores an empty _searchText after Trim and still queries.
                if (args.Text?.ToString()?.Length >= 1)
                {
                    _searchText = args.Text.ToString().Trim();
                    // Each keystroke posts the runnable again. ShowResults removes any posts still
                    // pending when it runs, so a burst of typing produces one query per firing
                    // rather than a queue of them.
                    _queryHandler.PostDelayed(_queryRunnable, 1000);
                    HideViews(true);
                }
                else
                {
                    // Clearing the box empties the suggestions at once and refreshes the adapter
                    // without waiting for the handler.
                    _searchText = string.Empty;
                    lock (_matchingAddressesLock)
                    {
                        _matchingAddresses?.Clear();
                    }
                    HideViews(false);
                    BindAddresses();
                }
            };
            _txtSearchAddress.EditorAction += (sender, args) =>
            {
                // The Search key only hides the keyboard. Searching is driven solely by
                // TextChanged.
                if (args.ActionId == Android.Views.InputMethods.ImeAction.Search)
                {
                    imm.HideSoftInputFromWindow(_txtSearchAddress.WindowToken, 0);
                }
            };

            _addressSeparator = view.FindViewById<View>(Resource.Id.addressSeparator);

            _llFavAddressDetails = view.FindViewById<LinearLayout>(Resource.Id.llFavAddressDetails);
            _llFavAddressDetails.Visibility = _canShowDetails ? ViewStates.Visible : ViewStates.Gone;
            _lblFavAddress = view.FindViewById<TextView>(Resource.Id.lblFavAddress);
            // Shows the favourite's existing address text. A later reverse-geocode reply
            // overwrites it.
            _lblFavAddress.Text = _favLocation?.Address?.HomeScreenAddress;

            _rvMatchingAddresses = view.FindViewById<RecyclerView>(Resource.Id.rvMatchingAddresses);
            // A tapped suggestion hides the keyboard and goes straight to the callback, bypassing
            // the Done button and _currentAddress. With any geocoder other than the two exact
            // types checked below, a tap hands nothing on.
            _addressListAdapter = new AddressListAdapter(_matchingAddresses, (address, placeID) =>
            {
                HideKeyboard();
                if (_geocodeService.GetType() == typeof(LORRIRIAGeocodeAddressService))
                {
                    // An LORRIRIA suggestion with both coordinates at zero has no position yet. Its
                    // place detail is fetched first, and the callback runs only if that lookup
                    // returns an address. Suggestions that carry coordinates are handed back as
                    // they are.
                    if (address?.GEOLocation != null && Math.Abs(address.GEOLocation.Latitude) <= 0 && Math.Abs(address.GEOLocation.Longitude) <= 0)
                        _geocodeService.RetrievePlaceDetail(address.PlaceIDEx, (placeAddress) =>
                        {
                            if (placeAddress != null)
                                _callbackAction?.Invoke(placeAddress, this);
                        });
                    else
                        _callbackAction?.Invoke(address, this);
                }
                else if (_geocodeService.GetType() == typeof(GoogleGeocodeAddressService))
                {
                    // Google suggestions are always resolved through their place ID; a failed
                    // lookup (null) is not handed on.
                    _geocodeService.RetrievePlaceDetail(placeID, (placeAddress) =>
                    {
                        if (placeAddress != null)
                            _callbackAction?.Invoke(placeAddress, this);
                    });
                }
            });

            // Lays out the suggestions as a vertical, non-reversed list with a divider between
            // rows.
            var layoutManager = new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false);
            _rvMatchingAddresses.SetLayoutManager(layoutManager);
            _rvMatchingAddresses.SetAdapter(_addressListAdapter);
            var dividerItemDecoration = new DividerItemDecoration(_rvMatchingAddresses.Context, layoutManager.Orientation);
            _rvMatchingAddresses.AddItemDecoration(dividerItemDecoration);

            // The map is a child fragment declared in the layout. Its map arrives later in
            // OnMapReady, so _map stays null until then.
            _mapFragment = ChildFragmentManager.FindFragmentById(Resource.Id.map).JavaCast<SupportMapFragment>();
            _mapFragment.GetMapAsync(this);

            

            return view;
        }

        #endregion

        #region Methods

        private void HideKeyboard()
        {
            InputMethodManager imm = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
            imm.HideSoftInputFromWindow(_txtSearchAddress.WindowToken, 0);
        }

        private void HideViews(bool hide)
        {

        }

        /// <summary>
        /// Runs on the handler about a second after typing. It first removes any further queued
        /// posts of the same runnable. It then searches _searchText and replaces the suggestions
        /// with the reply.
        /// </summary>
        private void ShowResults()
        {
            _queryHandler.RemoveCallbacks(_queryRunnable);

            if (_geocodeService.GetType() == typeof(LORRIRIAGeocodeAddressService))
            {
                // The search passes LocationType.Unknown. The reply list replaces the current
                // suggestions as a whole under the lock before the adapter is told to redraw.
                _geocodeService.RetrievePlace(_searchText, LocationType.Unknown, new Action<List<object>>(list =>
                {
                    lock (_matchingAddressesLock)
                    {
                        _matchingAddresses?.Clear();
                        _matchingAddresses?.AddRange(list);
                    }

                    BindAddresses();
                }));
            }
            else if (_geocodeService.GetType() == typeof(GoogleGeocodeAddressService))
            {
                _geocodeService.RetrievePlace(_searchText, LocationType.Unknown, new Action<List<object>>(list =>
                {
                    lock (_matchingAddressesLock)
                    {
                        _matchingAddresses?.Clear();
                        _matchingAddresses?.AddRange(list);
                    }

                    BindAddresses();
                }));
            }
        }

        #endregion

        #region IBackButton implementation

        public void OnBackButtonClick()
        {
            FragmentsManager.Instance.RemoveFragment(Activity as AppCompatActivity, this, true, true);
        }

        #endregion

        #region View events

        /// <summary>
        /// Only tells the adapter its data changed. It is called after every change to
        /// _matchingAddresses.
        /// </summary>
        private void BindAddresses()
        {
            _addressListAdapter.NotifyDataSetChanged();
        }

        #endregion

        #region Map data

        /// <summary>
        /// Builds a box reaching 100000 metres north, east, south and west of the centre, about 200
        /// km across. For example, at the equator the north and south edges lie about 0.9 degrees
        /// of latitude from the centre. A null centre is replaced by the configured city centre.
        /// </summary>
        private LatLngBounds Bounds(Models.GEOLocation centralPoint)
        {
            if (centralPoint == null)
                centralPoint = new Models.GEOLocation { Latitude = Models.GlobalBookerModel.Instance.AppConfig.CityCentre.Latitude, Longitude = Models.GlobalBookerModel.Instance.AppConfig.CityCentre.Longitue };
            var centralLatLng = new LatLng(centralPoint.Latitude, centralPoint.Longitude);

            return new LatLngBounds.Builder()
                .Include(SphericalUtil.ComputeOffset(centralLatLng, 100000, 0))
                .Include(SphericalUtil.ComputeOffset(centralLatLng, 100000, 90))
                .Include(SphericalUtil.ComputeOffset(centralLatLng, 100000, 180))
                .Include(SphericalUtil.ComputeOffset(centralLatLng, 100000, 270))
                .Build();
        }

        /// <summary>
        /// Called once the map is ready. It turns on the my-location layer and button, disables
        /// compass and tilt, and registers this fragment for camera-idle events, which can then
        /// trigger reverse geocoding.
        /// </summary>
        public void OnMapReady(GoogleMap googleMap)
        {
            if (googleMap == null)
                return;
            _map = googleMap;
            _map.SetOnCameraIdleListener(this);
            googleMap.UiSettings.CompassEnabled = false;
            googleMap.UiSettings.TiltGesturesEnabled = false;
            googleMap.UiSettings.MyLocationButtonEnabled = true;
            googleMap.MyLocationEnabled = true;

            Models.GlobalBookerModel gbModel = Models.GlobalBookerModel.Instance;
            // The camera goes to the favourite's coordinates only when they pass IsValidLocation.
            // Otherwise it goes to the model's last known location.
            LatLng targetPosition = _favLocation?.Address?.GEOLocation?.IsValidLocation() == true
                ? new LatLng(_favLocation.Address.GEOLocation.Latitude, _favLocation.Address.GEOLocation.Longitude)
                : new LatLng(gbModel.LastLocation.Latitude, gbModel.LastLocation.Longitude);

            CameraPosition.Builder cameraBuilder = CameraPosition.InvokeBuilder();
            cameraBuilder.Target(targetPosition);
            // Uses the configured zoom when it is above zero, and 15 when it is zero, negative or
            // the configuration is null.
            cameraBuilder.Zoom(gbModel.AppConfiguration?.DefaultBookingAcceptZoomLevel > 0 ? gbModel.AppConfiguration.DefaultBookingAcceptZoomLevel : 15);
            CameraPosition cameraPosition = cameraBuilder.Build();
            CameraUpdate cameraUpdate = CameraUpdateFactory.NewCameraPosition(cameraPosition);
            googleMap.MoveCamera(cameraUpdate);

            // The marker is created once and placed at _locationCentralPoint, not at the camera
            // target. For example, a favourite with coordinates that fail IsValidLocation gets its
            // marker there while the camera sits at the last known location.
            if (_favMarker == null)
            {
                MarkerOptions pickupMarkerOptions = new MarkerOptions();
                pickupMarkerOptions.SetPosition(new LatLng(_locationCentralPoint.Latitude, _locationCentralPoint.Longitude));
                pickupMarkerOptions.Anchor(0.5f, 0.5f);

                int[] gradient = new int[] { (int)(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.String.locationPinOuterFillColorOne))),
                (int)(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.String.locationPinOuterFillColorTwo))),
                (int)(Android.Graphics.Color.ParseColor(Resources.GetString(Resource.String.locationPinOuterFillColorThree))) };
                // Gives the three colour stops of the marker gradient: the first colour at the
                // start, the second at 38 percent and the third at the end. The result is drawn
                // into an 80 by 80 bitmap anchored at its centre.
                float[] gradientPoints = new float[] { 0.0f, 0.38f, 1.0f };

                var markerBmp = AppStyle.ImageOfUserLocation(new Android.Graphics.RectF(0, 0, 80, 80), new PaintCodeGradient(gradient, gradientPoints));

                pickupMarkerOptions.SetIcon(BitmapDescriptorFactory.FromBitmap(markerBmp));

                Activity?.RunOnUiThread(() =>
                {
                    _favMarker = _map?.AddMarker(pickupMarkerOptions);
                    // The info window shows only in view mode, when search is off and the
                    // favourite has a non-blank info-window address.
                    if (!string.IsNullOrWhiteSpace(_favLocation?.Address?.InfoWindowAddress) && !_canSearch)
                    {
                        _favMarker.Title = _favLocation.Address.InfoWindowAddress;
                        _favMarker.ShowInfoWindow();
                    }
                });
            }
        }

        #endregion

        #region Google Map events

        /// <summary>
        /// Reverse geocodes the map centre when the camera stops moving, but only while
        /// _performReverseGeocode is set. The flag clears when a reply arrives, so idles before
        /// that reply each start another lookup, and later idles start none.
        /// </summary>
        public void OnCameraIdle()
        {
            if (!_performReverseGeocode)
                return;

            var gbModel = Models.GlobalBookerModel.Instance;
            Models.GEOLocation gEOLocation = new Models.GEOLocation { Latitude = _map.CameraPosition.Target.Latitude, Longitude = _map.CameraPosition.Target.Longitude};
            // Chooses the home geocoder when the model counts the centre as a home location, and
            // the roaming one otherwise.
            var homeArea = gbModel.IsHomeLocation(gEOLocation);

            if (homeArea)
            {
                _homeGeocodeService?.ReverseGeocode(gEOLocation, (address) =>
                {
                    // Any reply, valid or not, replaces _currentAddress and ends reverse
                    // geocoding. An invalid or null reply leaves Done disabled, and the label then
                    // shows null text.
                    if (address?.GEOLocation?.IsValidLocation() == true)
                        _btnDone.Enabled = true;
                    else
                        _btnDone.Enabled = false;
                    _currentAddress = address;
                    _performReverseGeocode = false;
                    Activity?.RunOnUiThread(() =>
                    {
                        _lblFavAddress.Text = address?.HomeScreenAddress;
                    });
                });
            }
            else
            {
                _roamingGeocodeService?.ReverseGeocode(gEOLocation, (address) =>
                {
                    if (address?.GEOLocation?.IsValidLocation() == true)
                        _btnDone.Enabled = true;
                    else
                        _btnDone.Enabled = false;
                    _currentAddress = address;
                    _performReverseGeocode = false;
                    Activity?.RunOnUiThread(() =>
                    {
                        _lblFavAddress.Text = address?.HomeScreenAddress;
                    });
                });
            }
        }

        #endregion
    }
}
