/*
 * Shows a booking for final confirmation and submits it. The constructor asks the routing service
 * for a pickup-to-destination route and decides which detail rows to list. OnCreateView builds the
 * coloured address summary, the row list and the Book button, and OnMapReady places fixed pickup
 * and destination markers. The fragment is its own IBookingDetails, so the list adapter fills each
 * row from the matching Description property. Book runs CreateBooking, which may check journey
 * length, collect pickup data fields or ask for privacy consent before BookingSubmission hands the
 * booking to the shared model; a lock-guarded flag allows one submission at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Maps;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Com.Google.Maps.Android;
using NordeRo.GlobalBooker.Adapters;
using NordeRo.GlobalBooker.CustomControl;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.ItemDecorations;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.Networking.RoutingService;
using NordeRo.GlobalBooker.Networking.RoutingService.Google;
using NordeRo.GlobalBooker.Utils;
using Newtonsoft.Json;

namespace NordeRo.GlobalBooker.Fragments
{
    public class ConfirmBookingFragment : AndroidX.Fragment.App.Fragment, IBackButton, IOnMapReadyCallback, IBookingDetails
    {
        /// <summary>
        /// Called with the booking returned by the model and this fragment once creation succeeds,
        /// either directly or after the success dialog is closed.
        /// </summary>
        private readonly Action<Models.Booking, ConfirmBookingFragment> _onDoneAction;
        private RelativeLayout _rootLayout;
        /// <summary>
        /// Taken from the service details when non-empty, otherwise from the booking; used for the
        /// quote row, while the bid row uses the booking's own symbol.
        /// </summary>
        private string _currencySymbol;
        private TextView _lblAddressInfo;
        private ProgressBar _progressBar;
        
        /// <summary>
        /// The booking being confirmed; this fragment mutates it in place (Route, Tip, Options,
        /// DataFields, PaymentMethod) before and during submission.
        /// </summary>
        private readonly BookingDetails _booking;
        /// <summary>
        /// Shown by EtaDescription with the min or mins resource text as its unit.
        /// </summary>
        private readonly int _eta;
        private readonly FleetServiceSettings _fleetServiceSettings;

        private SupportMapFragment _mapFragment;
        private GoogleMap _map;

        /// <summary>
        /// True while the details panel is hidden and the route is drawn; the expand/collapse
        /// button flips it.
        /// </summary>
        private bool _hideDetails;
        private LinearLayout _llBookingDetails;
        private RecyclerView _rvBookingDetails;
        /// <summary>
        /// Row order for the details list, fixed in the constructor; the adapter renders one row
        /// per entry.
        /// </summary>
        private readonly List<BookingItemType> _bookingItemTypes;
        private BookingDetailsListAdapter _bookingDetailsListAdapter;
        /// <summary>
        /// Built asynchronously by the directions callback in the constructor and stays null when
        /// no usable route came back, in which case ShowRoute draws nothing.
        /// </summary>
        private Android.Gms.Maps.Model.PolylineOptions _bookingRoute;
        /// <summary>
        /// The polyline currently on the map, removed when the details panel is shown again.
        /// </summary>
        private Android.Gms.Maps.Model.Polyline _route;

        private readonly object _bookingLock;
        /// <summary>
        /// Set under _bookingLock while a submission is in progress, so repeated taps on Book are
        /// ignored; every path that ends or defers the submission clears it.
        /// </summary>
        private bool _submittingBooking;
        /// <summary>
        /// Starts from the constructor argument and becomes true after PlaceDetailFragment returns
        /// a field list, which stops CreateBooking from asking again.
        /// </summary>
        private bool _dataFieldsDone;
        private Android.Gms.Maps.Model.Marker _pickupMarker;
        private Android.Gms.Maps.Model.Marker _destinationMarker;

        private readonly object _tipLock;
        /// <summary>
        /// Guarded by _tipLock so a burst of taps on the Tip row reaches ShowTip only once.
        /// </summary>
        private bool _tipClicked;

        /// <summary>
        /// Request code that OnRequestPermissionsResult matches to recognise the contacts
        /// permission request made by RequestContactsPermission.
        /// </summary>
        private const int RcLastContactPermissionCheck = 1000;
        
        /// <summary>
        /// The booking must be non-null, since its Pickup and RequestedDateType are read without
        /// null checks. The directions request is started here, before any view exists, so its
        /// result may arrive before or after OnCreateView.
        /// </summary>
        public ConfirmBookingFragment(BookingDetails booking, int eta, FleetServiceSettings fleetServiceSettings,
            ServiceDetails serviceDetails, List<NameIdentifierPair> remarks, bool dataFieldsChecked,
            Action<Models.Booking, ConfirmBookingFragment> onDone)
        {
            _bookingLock = new object();
            _tipLock = new object();

            _booking = booking;
            _eta = eta;
            _fleetServiceSettings = fleetServiceSettings;
            _onDoneAction = onDone;
            _currencySymbol = serviceDetails?.CurrencySymbol;
            if (string.IsNullOrEmpty(_currencySymbol))
                _currencySymbol = booking?.CurrencySymbol;
            _dataFieldsDone = dataFieldsChecked;
            
            // A route is requested only when both pickup and destination have valid coordinates;
            // otherwise _bookingRoute stays null.
            if (booking.Pickup?.Address?.GEOLocation?.IsValidLocation() == true &&
                booking.Destination?.Address?.GEOLocation?.IsValidLocation() == true)
            {
                var routingService = GlobalBookerModel.Instance.RoutingService;

                routingService.GetDirections(booking.Pickup.Address.GEOLocation,
                    booking.Destination.Address.GEOLocation,
                    routeResponse =>
                    {
                        // The callback gets the raw response text, which is parsed as a Google
                        // Directions result; status is compared case-insensitively and only the
                        // first route is used.
                        if (!string.IsNullOrWhiteSpace(routeResponse))
                        {
                            var directions = JsonConvert.DeserializeObject<GoogleDirectionsResult>(routeResponse);
                            if (directions != null && directions.Status.Equals("OK", StringComparison.OrdinalIgnoreCase)
                                                   && directions.Routes.Length > 0)
                            {
                                var googlePolyline = directions.Routes[0]?.PolyLine?.Points;
                                // The encoded polyline of the first route is stored on the booking
                                // even when it is blank, so a failed route clears any earlier
                                // value.
                                _booking.Route = googlePolyline;
                                if (!string.IsNullOrWhiteSpace(googlePolyline))
                                {
                                    // The polyline runs from the exact pickup coordinate, through
                                    // every decoded point, to the exact destination coordinate, so
                                    // the drawn line reaches both markers.
                                    _bookingRoute = new Android.Gms.Maps.Model.PolylineOptions();
                                    _bookingRoute.Add(new Android.Gms.Maps.Model.LatLng(
                                        (double) _booking?.Pickup?.Address?.GEOLocation?.Latitude,
                                        (double) _booking?.Pickup?.Address?.GEOLocation?.Longitude));
                                    IList<Android.Gms.Maps.Model.LatLng> markers =
                                        PolyUtil.Decode(googlePolyline);
                                    foreach (var marker in markers)
                                    {
                                        _bookingRoute.Add(marker);
                                    }
                                    _bookingRoute.Add(new Android.Gms.Maps.Model.LatLng(
                                        (double) _booking?.Destination?.Address?.GEOLocation?.Latitude,
                                        (double) _booking?.Destination?.Address?.GEOLocation?.Longitude));
                                    _bookingRoute.Geodesic(true);
                                    // Falls back to the application context because the fragment
                                    // may not be attached to an Activity when the response
                                    // arrives.
                                    _bookingRoute.InvokeColor(ContextCompat.GetColor((Context) Activity ?? Application.Context, Resource.Color.routeColor));
                                    // The route is drawn now only when the details panel is
                                    // already hidden. If the views do not exist yet, the
                                    // null-conditional gives null, the comparison is false, and
                                    // the route waits for ShowHideDetails(true).
                                    if (_llBookingDetails?.Visibility == ViewStates.Gone)
                                        ShowRoute();
                                }
                            }
                        }
                    }
                );
            }

            // Four rows are always present; the Eta row replaces PickupTime when the booking is
            // for the next available car.
            _bookingItemTypes = new List<BookingItemType>
            {
                BookingItemType.Details,
                booking.RequestedDateType == Models.BookingDateType.NextAvailable
                    ? BookingItemType.Eta
                    : BookingItemType.PickupTime,
                BookingItemType.PaymentType,
                BookingItemType.CarType
            };

            // The first pass offers a Tip row only when a tip is already set. It treats any
            // Bid-priced booking with a destination as fixed-rate, and counts a quote only when
            // its amount is positive.
            var tip = _booking.PaymentMethod == BookingPaymentMethod.Card && fleetServiceSettings?.TipsEnabled == true &&
                      serviceDetails?.Tips?.Count > 0 && _booking.Tip != null;

            var fixedRate = _booking?.Destination != null &&
                            _booking?.Price?.Type == Models.BookingPriceType.Bid;
            var quote = _booking?.Destination != null &&
                        _booking?.Price?.Type == Models.BookingPriceType.Quote &&
                        _booking?.Price?.Amount > 0;

            // When neither applies, the tip test is repeated without needing an existing tip, and
            // a bid row is offered from a positive estimate if fleet bidding is on. Example: card
            // payment, tips enabled, no tip yet, Quote price 20 with destination gives tip false,
            // fixedRate false, quote true; this block sets tip true and skips the bid test, so Tip
            // and Quote rows are added.
            if (!tip && !fixedRate)
            {
                tip = _booking.PaymentMethod == BookingPaymentMethod.Card && fleetServiceSettings?.TipsEnabled == true &&
                      serviceDetails?.Tips?.Count > 0;

                if (!quote)
                {
                    fixedRate = fleetServiceSettings?.FixedPriceBidEnabled == true && _booking?.Destination != null &&
                                _booking?.Price?.Estimate > 0;
                }
            }

            if (tip)
                _bookingItemTypes.Add(BookingItemType.Tip);

            // A quote takes precedence, so Quote and Bid rows are never added together.
            if (quote)
                _bookingItemTypes.Add(BookingItemType.Quote);
            else if (fixedRate)
                _bookingItemTypes.Add(BookingItemType.Bid);

            // Remarks only affect whether the row appears; RemarksDescription reads the text from
            // the pickup remark.
            if (remarks?.Count > 0)
                _bookingItemTypes.Add(BookingItemType.Remarks);

            if (_booking?.IsPreferredService ?? false)
                _bookingItemTypes.Add(BookingItemType.PreferredService);

            if (_booking?.IsPreferredDriver ?? false)
                _bookingItemTypes.Add(BookingItemType.PreferredDriver);

            if (!string.IsNullOrWhiteSpace(booking?.PromoCode))
                _bookingItemTypes.Add(BookingItemType.Promocode);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated without a parent; the fragment manager attaches the returned view.
            var layout = inflater.Inflate(Resource.Layout.ConfirmBookingFragment, null);
            _rootLayout = layout.FindViewById<RelativeLayout>(Resource.Id.rootLayout);
            var toolbar = layout.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            if (toolbar != null)
            {
                toolbar.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));
            }
            ((AppCompatActivity)Activity)?.SetSupportActionBar(toolbar);
            // The toolbar becomes the activity's action bar with an up arrow, and its navigation
            // tap behaves like the back button.
            var supportActionBar = ((AppCompatActivity) Activity)?.SupportActionBar;
            supportActionBar.SetDisplayHomeAsUpEnabled(true);
            toolbar.NavigationClick += (sender, args) => { OnBackButtonClick(); };
            
            _lblAddressInfo = layout.FindViewById<TextView>(Resource.Id.lblAddressInfo);
            
            // The summary text is built as plain text while start offsets are recorded, then
            // coloured with spans over those offsets once the full text is known.
            var addressInfo = new StringBuilder();
            {
                //pre-detail
                addressInfo.Append(" " + "\n");

                // The leading space and newline put the header at offset 2.
                addressInfo.Append(Resources.GetString(Resource.String.please_confirm_your_booking_details));

                //please confirm
                var confirmHeaderStart = addressInfo.ToString()?.IndexOf(Resources.GetString(Resource.String.please_confirm_your_booking_details));

                // The blank line means the pickup heading starts after a newline whose offset
                // becomes pickupHeadStart (length minus one), so that span begins on the newline
                // itself.
                addressInfo.Append("\n" + "\n");

                //pickup head
                var pickupHeadStart = addressInfo.ToString()?.Length - 1;
                addressInfo.Append(Resources.GetString(Resource.String.pickup).ToUpper());

                //pickup detail
                addressInfo.Append("\n");

                //pickup address
                var pickupDetailStart = addressInfo.ToString()?.Length - 1;
                // Two non-blank address lines are joined with a comma. Otherwise they are
                // concatenated, so a null or blank line contributes little or nothing, and the
                // result is a string even when both are null.
                var pickupAddress =
              !String.IsNullOrWhiteSpace(_booking?.Pickup?.Address?.AddressLine1) &&
              !String.IsNullOrWhiteSpace(_booking?.Pickup?.Address?.AddressLine2) ?
              (_booking?.Pickup?.Address?.AddressLine1 + ", " + _booking?.Pickup?.Address?.AddressLine2)
              :(_booking?.Pickup?.Address?.AddressLine1 + _booking?.Pickup?.Address?.AddressLine2);
                var pickupAddressLength = pickupAddress?.Length;
                addressInfo.Append(pickupAddress.ToUpper());

                //Colors
                var headingColor = Color.ParseColor(Resources.GetString(Resource.String.bookingTopViewHeadTextColor));
                // Both colours are parsed from string resources as colour text, so a malformed
                // value throws here.
                var detailColor = Color.ParseColor(Resources.GetString(Resource.String.bookingTopViewDetailColor));
                SpannableStringBuilder addressText = null;


                // Destination headings and spans are added only for a valid destination, so
                // pickup-only bookings show just the header and the pickup block.
                if (_booking?.Destination?.Address?.GEOLocation?.IsValidLocation() == true)
                {
                    //destination detail
                    addressInfo.Append("\n\n");
                    // Like the pickup offsets, this points at the preceding newline. Each span
                    // starts there and extends one character past the text length, covering the
                    // newline plus the text.
                    var destHeadStart = addressInfo.ToString()?.Length - 1;

                    var destTitle = Resources.GetString(Resource.String.destination).ToUpper();
                    var destHeadLength = destTitle.Length;
                    addressInfo.Append(destTitle);

                    //destination address
                    addressInfo.Append("\n");
                    var destDetailStart = addressInfo.ToString()?.Length - 1;

                    var destination =
                        !String.IsNullOrWhiteSpace(_booking?.Destination?.Address?.AddressLine1) &&
                        !String.IsNullOrWhiteSpace(_booking?.Destination?.Address?.AddressLine2) ?
                        (_booking?.Destination?.Address?.AddressLine1 + ", " + _booking?.Destination?.Address?.AddressLine2)
                        : (_booking?.Destination?.Address?.AddressLine1 + _booking?.Destination?.Address?.AddressLine2);

                    var destinationLength = destination?.Length;
                    addressInfo.Append(destination.ToUpper());
                    addressInfo.Append("\n");

                    addressText =
                        new SpannableStringBuilder(
                            addressInfo.ToString());
                    
                    // Example: a 10-character header sits at 2..12; "\n\n" brings the length to
                    // 14, so pickupHeadStart is 13 and a heading of length L is coloured over
                    // 13..13+L+1, covering the newline and the heading.
                    addressText.SetSpan(new ForegroundColorSpan(detailColor), confirmHeaderStart.Value,
                        confirmHeaderStart.Value + Resources.GetString(Resource.String.please_confirm_your_booking_details).Length, SpanTypes.ExclusiveExclusive);
                    
                    addressText.SetSpan(new ForegroundColorSpan(headingColor), pickupHeadStart.Value,
                        pickupHeadStart.Value + Resources.GetString(Resource.String.pickup).Length + 1, SpanTypes.ExclusiveExclusive);
                    
                    addressText.SetSpan(new ForegroundColorSpan(detailColor), pickupDetailStart.Value,
                        pickupDetailStart.Value + pickupAddressLength.Value + 1, SpanTypes.ExclusiveExclusive);
                    
                    addressText.SetSpan(new ForegroundColorSpan(headingColor), destHeadStart.Value,
                        destHeadStart.Value + destHeadLength + 1, SpanTypes.ExclusiveExclusive);
                    
                    addressText.SetSpan(new ForegroundColorSpan(detailColor), destDetailStart.Value,
                        destDetailStart.Value + destinationLength.Value + 1, SpanTypes.ExclusiveExclusive);
                }
                else
                {
                    // Without a destination only the header, pickup heading and pickup address
                    // spans are applied, over the same offsets as the other branch.
                    addressInfo.Append("\n");
                    addressText =
                        new SpannableStringBuilder(
                            addressInfo.ToString());
                    addressText.SetSpan(new ForegroundColorSpan(detailColor), confirmHeaderStart.Value,
                        confirmHeaderStart.Value + Resources.GetString(Resource.String.please_confirm_your_booking_details).Length, SpanTypes.ExclusiveExclusive);
                    addressText.SetSpan(new ForegroundColorSpan(headingColor), pickupHeadStart.Value,
                        pickupHeadStart.Value + Resources.GetString(Resource.String.pickup).Length + 1, SpanTypes.ExclusiveExclusive);
                    addressText.SetSpan(new ForegroundColorSpan(detailColor), pickupDetailStart.Value,
                        pickupDetailStart.Value + pickupAddressLength.Value + 1, SpanTypes.ExclusiveExclusive);

                }
                _lblAddressInfo.SetText(addressText, TextView.BufferType.Spannable);
            }


            // The map is a child fragment of this layout; GetMapAsync calls OnMapReady on this
            // fragment once the map can be used.
            _mapFragment = ChildFragmentManager.FindFragmentById(Resource.Id.map).JavaCast<SupportMapFragment>();
            _mapFragment.GetMapAsync(this);

            var btnOption = layout.FindViewById<MapAccessoryView>(Resource.Id.btnExpandCollapse);
            // Toggles the details panel; hiding it draws the route, and showing it removes the
            // route and re-centres on pickup.
            btnOption.Click += (sender, args) => { ShowHideDetails(!_hideDetails); };
            _llBookingDetails = layout.FindViewById<LinearLayout>(Resource.Id.llBookingDetails);
            
            _rvBookingDetails = layout.FindViewById<RecyclerView>(Resource.Id.rvBookingDetails);
            
            // The adapter pulls row text through CallingFragment, which returns this fragment as
            // IBookingDetails, and reports row taps to this callback.
            _bookingDetailsListAdapter = new BookingDetailsListAdapter(_bookingItemTypes, CallingFragment,
                type =>
                {
                    switch (type)
                    {
                        case BookingItemType.Details:
                            // Tapping the Details row hides the panel, which also draws the route.
                            ShowHideDetails(true);
                            break;
                        case BookingItemType.Eta:
                            break;
                        case BookingItemType.PickupTime:
                            break;
                        case BookingItemType.PaymentType:
                            break;
                        case BookingItemType.CarType:
                            break;
                        case BookingItemType.Tip:
                            // The break inside the lock leaves the switch, so a tap arriving while
                            // the flag is set never reaches ShowTip.
                            lock (_tipLock)
                            {
                                if (_tipClicked)
                                {
                                    break;
                                }

                                _tipClicked = true;
                            }

                            ShowTip();
                            break;
                        case BookingItemType.Remarks:
                            break;
                        case BookingItemType.Bid:
                            break;
                        case BookingItemType.Quote:
                            break;
                        case BookingItemType.PreferredService:
                            break;
                        case BookingItemType.PreferredDriver:
                            break;
                        case BookingItemType.Promocode:
                            break;
                    }
                });

            var linearLayoutManager = new LinearLayoutManager(Activity, (int) Orientation.Vertical, false);
            _rvBookingDetails.SetLayoutManager(linearLayoutManager);
            _rvBookingDetails.SetAdapter(_bookingDetailsListAdapter);
            _rvBookingDetails.SetItemAnimator(new DefaultItemAnimator());
            var itemDecoration = new BookingDetailsItemDecoration(_rvBookingDetails.Context);
            _rvBookingDetails.AddItemDecoration(itemDecoration);
            // Forces the rows to bind with the descriptions available now; ShowTip calls it again
            // after the tip changes.
            _bookingDetailsListAdapter.NotifyDataSetChanged();

            _progressBar = layout.FindViewById<ProgressBar>(Resource.Id.progressBar);
            var btnBook = layout.FindViewById<Button>(Resource.Id.btnBook);
            // Every tap goes through CreateBooking, whose lock-guarded flag discards taps while a
            // submission is running.
            btnBook.Click += (sender, args) => { CreateBooking(); };

            return layout;
        }

        /// <summary>
        /// Async void so it can wait without blocking the caller. The 500 ms delay, taken only when
        /// the panel is shown, gives the layout time to settle before padding is cleared and the
        /// camera moves to pickup.
        /// </summary>
        private async void ShowHideDetails(bool hide)
        {
            _hideDetails = hide;
            // The visibility set here is what the directions callback checks to decide whether to
            // draw the route immediately.
            _llBookingDetails.Visibility = _hideDetails ? ViewStates.Gone : ViewStates.Visible;
            if (hide)
            {
                ShowRoute();
            }
            else
            {
                _route?.Remove();
                
                await Task.Delay(500);

                _map.SetPadding(0,0,0,0);
                Utils.Utils.Instance.ZoomMap(_map,
                    new Android.Gms.Maps.Model.LatLng(
                        (double) _booking?.Pickup?.Address?.GEOLocation?.Latitude,
                        (double) _booking?.Pickup?.Address?.GEOLocation?.Longitude));
            }
        }

        /// <summary>
        /// Runs the map work on the UI thread because it can be reached from the directions
        /// callback. The 45 bottom padding keeps the fitted route clear of the bottom edge.
        /// </summary>
        private void ShowRoute()
        {
            if (_bookingRoute != null)
            {
                Activity?.RunOnUiThread(() =>
                {
                    _map.SetPadding(0,0,0,45);
                    _route = _map?.AddPolyline(_bookingRoute);
                    ReZoom();
                });
            }
        }

        /// <summary>
        /// The route points are copied before the delay. After 500 ms the map is zoomed to fit all
        /// of them, which includes the exact pickup and destination points added when the route was
        /// built.
        /// </summary>
        public async void ReZoom()
        {
            var locations = _bookingRoute.Points.ToList();
            await Task.Delay(500);
            Utils.Utils.Instance.ZoomMap(_map, locations);
        }

        /// <summary>
        /// Passed to the adapter as a delegate, letting it read the row descriptions from this
        /// fragment.
        /// </summary>
        public IBookingDetails CallingFragment()
        {
            return this;
        }

        public void OnBackButtonClick()
        {
            FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, this, true, true);
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            // The map is made non-interactive, so the user cannot pan, zoom, tilt or rotate; only
            // this code moves the camera.
            if (googleMap == null) return;
            _map = googleMap;
            googleMap.UiSettings.CompassEnabled = false;
            googleMap.UiSettings.RotateGesturesEnabled = false;
            googleMap.UiSettings.ScrollGesturesEnabled = false;
            googleMap.UiSettings.TiltGesturesEnabled = false;
            googleMap.UiSettings.ZoomGesturesEnabled = false;
            googleMap.UiSettings.MyLocationButtonEnabled = false;

            var model = GlobalBookerModel.Instance;

            var centerLatLong = new Android.Gms.Maps.Model.LatLng(
                (double) _booking?.Pickup?.Address?.GEOLocation?.Latitude,
                (double) _booking?.Pickup?.Address?.GEOLocation?.Longitude);

            var builder = Android.Gms.Maps.Model.CameraPosition.InvokeBuilder();
            builder.Target(centerLatLong);
            // The configured zoom level is used when positive; a null configuration or a value of
            // 0 or less gives 15.
            builder.Zoom((float) (model.AppConfiguration?.DefaultBookingAcceptZoomLevel > 0
                                     ? model.AppConfiguration?.DefaultBookingAcceptZoomLevel
                                     : 15));

            var cameraPosition = builder.Build();
            var cameraUpdate =
                Android.Gms.Maps.CameraUpdateFactory.NewCameraPosition(cameraPosition);
            googleMap.MoveCamera(cameraUpdate);

            if (_map != null)
            {
                // Each marker is created only while its field is null, so a repeated OnMapReady
                // call does not add duplicates.
                if (_pickupMarker == null)
                {
                    var pickupMarkerOptions = new Android.Gms.Maps.Model.MarkerOptions();
                    pickupMarkerOptions.SetPosition(new Android.Gms.Maps.Model.LatLng(
                        _booking.Pickup.Address.GEOLocation.Latitude,
                        _booking.Pickup.Address.GEOLocation.Longitude));
                    // An anchor of 0.5, 0.5 centres the icon on the coordinate instead of placing
                    // its bottom edge there.
                    pickupMarkerOptions.Anchor(0.5f, 0.5f);

                    var sourcepoimtcolor = new int[] {
                    Color.ParseColor(Resources.GetString(Resource.String.locationPinOuterFillColorOne)),
                    Color.ParseColor(Resources.GetString(Resource.String.locationPinOuterFillColorTwo)),
                    Color.ParseColor(Resources.GetString(Resource.String.locationPinOuterFillColorThree)),
                };
                    // Gradient stops for the three pin colours, at the start, 38 % of the way, and
                    // the end of the 80 by 80 icon.
                    var sourcePointGradientLocation = new float[] { 0f, 0.38f, 1f };
                    var imageOne = AppStyle.ImageOfUserLocation(new RectF(0, 0, 80, 80), new PaintCodeGradient(sourcepoimtcolor, sourcePointGradientLocation));
                    
                    pickupMarkerOptions.SetIcon(Android.Gms.Maps.Model.BitmapDescriptorFactory.FromBitmap(imageOne));
                    Activity?.RunOnUiThread(() =>
                    {
                        _pickupMarker = _map?.AddMarker(pickupMarkerOptions);
                    });
                }
                
                // A destination marker, a 30 by 30 blue circle, is added only for a valid
                // destination, the same test used for the route and the summary text.
                if (_booking.Destination?.Address?.GEOLocation?.IsValidLocation() == true && _destinationMarker == null)
                {
                    var dropOffMarkerOptions = new Android.Gms.Maps.Model.MarkerOptions();
                    dropOffMarkerOptions.SetPosition(new Android.Gms.Maps.Model.LatLng(
                        _booking.Destination.Address.GEOLocation.Latitude,
                        _booking.Destination.Address.GEOLocation.Longitude));
                    dropOffMarkerOptions.Anchor(0.5f, 0.5f);

                    var imageOfSmallCircleAnim = AppStyle.ImageOfCircleView(new RectF(0, 0, 30, 30),
                        ContextCompat.GetColor(Activity, Resource.Color.colorBlue));
                    dropOffMarkerOptions.SetIcon(Android.Gms.Maps.Model.BitmapDescriptorFactory.FromBitmap(
                        imageOfSmallCircleAnim));
                    
                    Activity?.RunOnUiThread(() =>
                    {
                        _destinationMarker = _map?.AddMarker(dropOffMarkerOptions);
                    });
                }
            }
        }

        /// <summary>
        /// Always false for this fragment; the adapter can read it through IBookingDetails.
        /// </summary>
        public bool HideDetailsViewVisible => false;

        public SpannableString EtaDescription
        {
            get
            {
                // The singular unit is used only when _eta is 1 or less. Example: _eta 12 with
                // unit text U gives "12U", idx 2, and characters 0..2 (the digits) are drawn at
                // twice the normal size.
                var mins = Resources.GetString(_eta > 1 ? Resource.String.mins : Resource.String.min);
                var strEta = $"{_eta}{mins}";
                var idx = strEta.IndexOf(mins, StringComparison.Ordinal);
                var ss = new SpannableString(strEta.ToUpper());
                ss.SetSpan(new RelativeSizeSpan(2), 0, idx, SpanTypes.ExclusiveExclusive);
                return ss;
            }
        }

        /// <summary>
        /// Upper-cased time text taken from the booking itself.
        /// </summary>
        public string PickupTimeDescription => _booking?.BookingDetailTimeDescription.ToUpper();

        public string BookingNumberDescription => string.Empty;

        public string BookingSplitPaymentDescription => "";

        /// <summary>
        /// Fixed values returned to the adapter for rows this confirmation screen does not fill.
        /// </summary>
        public string ParentTrackerDescription => "0";

        public string PaymentDescription
        {
            get
            {
                // The fleet settings supply the payment method's name; a blank or missing name
                // becomes empty, and card payments add " - " with the card name when one is set.
                var paymentMethod = _fleetServiceSettings?.PaymentMethodDescription((BookingPaymentMethod)_booking?.PaymentMethod);
                if (string.IsNullOrWhiteSpace(paymentMethod)) paymentMethod = string.Empty;
                switch (_booking?.PaymentMethod)
                {
                    case BookingPaymentMethod.Card:

                        return !string.IsNullOrWhiteSpace(_booking.Card?.CardName)
                            ? paymentMethod + " - " + _booking.Card?.CardName
                            : paymentMethod;

                    default:
                        return paymentMethod;
                }
            }
        }

        public string CarTypeDescription => _booking?.CarType?.Name;

        /// <summary>
        /// Shows the tip's name only for a positive amount; a zero or missing tip shows the none
        /// text.
        /// </summary>
        public string TipDescription => _booking?.Tip?.Amount > 0 ? _booking?.Tip?.Name : Resources.GetString(Resource.String.none);

        public string RemarksDescription => String.IsNullOrWhiteSpace(_booking?.Pickup?.Remark?.Name) ?
            Resources.GetString(Resource.String.none) : _booking?.Pickup?.Remark?.Name;
        public string BidDescription
        {
            get
            {
                // The amount is cast to int, so fractions are dropped: 12.75 with symbol S shows
                // as "S12". The bid uses the booking's symbol, while the quote below uses
                // _currencySymbol.
                var bidDescription = _booking?.Price?.Type == BookingPriceType.Bid &&
                                     _booking?.Price?.Amount > 0
                    ? $"{_booking?.CurrencySymbol}{(int)_booking?.Price?.Amount}"
                    : Resources.GetString(Resource.String.none);
                return bidDescription;
            }
        }

        public string QuoteDescription
        {
            get
            {
                var quoteDescription = _booking?.Price?.Type == BookingPriceType.Quote &&
                                       _booking?.Price?.Amount > 0
                    ? $"{_currencySymbol}{(int)_booking?.Price?.Amount}"
                    : Resources.GetString(Resource.String.none);
                return quoteDescription;
            }
        }

        /// <summary>
        /// The preferred-service row shows the using or not_using resource text.
        /// </summary>
        public string PreferredServiceDescription => Resources.GetString((_booking?.IsPreferredService ?? false) ? Resource.String.@using : Resource.String.not_using);

        public string PreferredDriverDescription => string.IsNullOrWhiteSpace(_booking?.PreferredDriverNumber) ? string.Empty : _booking?.PreferredDriverNumber;

        public string PromoCodeDescription => String.IsNullOrWhiteSpace(_booking?.PromoCode) ? "" : _booking?.PromoCode;

        /// <summary>
        /// Each attempt runs up to three gates in order: journey length, pickup data fields, then
        /// privacy consent; only after them does BookingSubmission run. It is also re-entered after
        /// the data fields are collected and after a co-payment retry.
        /// </summary>
        private void CreateBooking()
        {
            if (_booking == null) return;

            // The check and set happen together under the lock, so two quick taps cannot both
            // pass.
            lock (_bookingLock)
            {
                if (_submittingBooking) return;
                _submittingBooking = true;
            }


            var model = GlobalBookerModel.Instance;

            if (_booking?.Pickup?.Address?.GEOLocation?.IsValidLocation() == true &&
                _booking?.Destination?.Address?.GEOLocation?.IsValidLocation() == true)
            {
                var pickupLocation =
                    new Android.Gms.Maps.Model.LatLng((double) _booking?.Pickup?.Address?.GEOLocation?.Latitude,
                        (double) _booking?.Pickup?.Address?.GEOLocation?.Longitude);

                var destinationLocation =
                    new Android.Gms.Maps.Model.LatLng((double) _booking?.Destination?.Address?.GEOLocation?.Latitude,
                        (double) _booking?.Destination?.Address?.GEOLocation?.Longitude);

                // Great-circle distance in metres divided by 1000. Example: 120 km against a limit
                // of 100 shows the invalid-trip dialog. A null limit makes the lifted comparison
                // false, so no limit applies.
                var radius = SphericalUtil.ComputeDistanceBetween(pickupLocation, destinationLocation) /
                             1000; //distance in KM

                if (radius > model.RemoteSettings?.MaxJourneyKms)
                {
                    var dialog = new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.invalid_trip),
                        model.RemoteSettings?.MaxJourneyMessage);
                    dialog.Show(ParentFragmentManager, "Invalid Trip Dialog");
                    // The flag is cleared before returning so the user can change the trip and tap
                    // again.
                    lock (_bookingLock)
                    {
                        _submittingBooking = false;
                    }

                    return;
                }
            }

            // With pickup data fields still pending, a field-entry screen is shown first. Its
            // callback removes it and, only for a non-null list, stores the fields, marks them
            // done and restarts CreateBooking; a null list leaves the booking unsent.
            if (_booking?.Pickup?.Address?.DataFields?.Count > 0 && !_dataFieldsDone)
            {
                FragmentsManager.Instance.AddFragment((AppCompatActivity) Activity,
                    Resource.Id.frameContainer,
                    new PlaceDetailFragment(_booking?.Pickup?.Address?.GEOLocation,
                        _booking?.Pickup?.Address?.DataFields,
                        (fragment, list) =>
                        {
                            FragmentsManager.Instance.RemoveFragment((AppCompatActivity) Activity, fragment, true, true);
                            if (list != null)
                            {
                                _booking.Pickup.Address.DataFields = list;
                                _dataFieldsDone = true;
                                CreateBooking();
                            }
                        }), false);
                // Cleared now, not when the field screen returns, so the CreateBooking call from
                // its callback is not rejected by the flag.
                lock (_bookingLock)
                {
                    _submittingBooking = false;
                }
            }
            else if (model.ShowParentTrackerPrivacyPolicy())
            {
                // The privacy path clears the submitting flag itself and submits only if the user
                // answers yes.
                ShowParentPrivacyPolicyAndAddContacts();
            }
            else
            {
                BookingSubmission();
            }
        }

        /// <summary>
        /// Applies customer options, shows the progress bar, and passes the booking to the shared
        /// model. The callback clears the submitting flag on every outcome, so a later retry can
        /// pass the lock.
        /// </summary>
        private void BookingSubmission()
        {
            var model = GlobalBookerModel.Instance;
            var customerSettings = model.Customer?.Settings;
            if (customerSettings != null)
                _booking.Options = new BookingOptions(customerSettings);

            Activity?.RunOnUiThread(() =>
            {
                _progressBar.Visibility = ViewStates.Visible;
            });

            // The callback may run off the UI thread, so progress bar changes are posted with
            // RunOnUiThread.
            model.CreateBooking(_booking, _booking.RequestedDateType, (message, booking, externalVerificationFailed) =>
            {
                Activity?.RunOnUiThread(() => { _progressBar.Visibility = ViewStates.Gone; });

                lock (_bookingLock)
                {
                    _submittingBooking = false;
                }

                // A non-null booking means success. A non-blank message is shown first and the
                // done action runs when that dialog calls back; otherwise the done action runs at
                // once.
                if (booking != null)
                {
                    if (!string.IsNullOrWhiteSpace(message))
                    {
                        var dialog = new LORRIRIAAlertDialogFragment(
                            Resources.GetString(Resource.String.booking_created),
                            message, () => _onDoneAction?.Invoke(booking, this));
                        dialog.Show(ParentFragmentManager, "Create Booking Success Dialog");
                    }
                    else
                        _onDoneAction?.Invoke(booking, this);
                }
                else
                {
                    if (externalVerificationFailed)
                    {
                        // An external verification failure with a co-payment method offers to
                        // retry with that method; with no co-payment method a plain failure dialog
                        // is shown.
                        if ((_booking?.CoPaymentMethod ?? BookingPaymentMethod.None) != BookingPaymentMethod.None)
                        {
                            // When the fleet settings have no name for the co-payment method,
                            // Cash, Card and Other fall back to built-in strings; any other value
                            // leaves the name blank and gets the plain failure dialog.
                            var paymentMethod = _fleetServiceSettings?.PaymentMethodDescription((BookingPaymentMethod)_booking?.CoPaymentMethod);
                            if (string.IsNullOrWhiteSpace(paymentMethod))
                            {
                                switch (_booking?.CoPaymentMethod)
                                {
                                    case Models.BookingPaymentMethod.Cash:
                                        paymentMethod = Resources.GetString(Resource.String.cash);
                                        break;
                                    case Models.BookingPaymentMethod.Card:
                                        paymentMethod = Resources.GetString(Resource.String.card);
                                        break;
                                    case Models.BookingPaymentMethod.Other:
                                        paymentMethod = Resources.GetString(Resource.String.other);
                                        break;
                                }
                            }

                            if (!string.IsNullOrWhiteSpace(paymentMethod))
                            {
                                var dialog = new LORRIRIAAlertDialogWithTwoButtons(
                                    Resources.GetString(Resource.String.booking_failed),
                                    message,
                                    Resources.GetString(Resource.String.create_booking_using) + " " + paymentMethod,
                                    Resources.GetString(Resource.String.cancel_booking),
                                    () =>
                                    {
                                        // Retrying switches the booking to the co-payment method,
                                        // clears the co-payment and the account, then restarts
                                        // CreateBooking, which runs all its checks again.
                                        _booking.PaymentMethod = (BookingPaymentMethod)_booking.CoPaymentMethod;
                                        _booking.CoPaymentMethod = Models.BookingPaymentMethod.None;
                                        _booking.Account = null;
                                        CreateBooking();
                                    });
                                dialog.Show(ParentFragmentManager, "Create Booking Failed Dialog");
                            }
                            else
                            {
                                var dialog = new LORRIRIAAlertDialogFragment(
                                    Resources.GetString(Resource.String.booking_failed),
                                    message);
                                dialog.Show(ParentFragmentManager, "Create Booking Failed Dialog");
                            }
                        }
                        else
                        {
                            var dialog = new LORRIRIAAlertDialogFragment(
                                Resources.GetString(Resource.String.booking_failed),
                                message);
                            dialog.Show(ParentFragmentManager, "Create Booking Failed Dialog");
                        }
                    }
                    else
                    {
                        var dialog = new LORRIRIAAlertDialogFragment(
                            Resources.GetString(Resource.String.booking_failed),
                            message);
                        dialog.Show(ParentFragmentManager, "Create Booking Failed Dialog");
                    }
                }
            });
        }
        
        /// <summary>
        /// The flag is cleared on entry, so after this point a new tap on the Tip row can open
        /// another dialog.
        /// </summary>
        private void ShowTip()
        {
            lock (_tipLock)
            {
                _tipClicked = false;
            }

            // The dialog works on a clone, so the booking's tip changes only when the dialog
            // returns a choice; the list is then refreshed to show the new TipDescription.
            var tipSelectionDialog = new TipSelectionDialogFragment(_booking?.Tip?.Clone() as TipInfo, 
                false, tip =>
                {
                    _booking.Tip = tip;
                    _bookingDetailsListAdapter.NotifyDataSetChanged();
                });
            tipSelectionDialog.Show(ParentFragmentManager, "Select Tip");
        }

        /// <summary>
        /// Called from CreateBooking with defaults and from OnRequestPermissionsResult with
        /// checkPermission false. In that second case the dialog is shown even when permission was
        /// denied, with numbers only and no device names.
        /// </summary>
        private void ShowParentPrivacyPolicyAndAddContacts(bool permissionGranted = false, bool checkPermission = true)
        {
            if(!permissionGranted)
            permissionGranted = Activity?.CheckSelfPermission(Android.Manifest.Permission.ReadContacts) == Permission.Granted;
            
            // The flag is cleared before the dialog or permission request, so the final submission
            // comes from the Yes button rather than the original tap.
            lock (_bookingLock)
            {
                _submittingBooking = false;
            }
            
            if (permissionGranted || !checkPermission)
            {
                var model = GlobalBookerModel.Instance;

                var contacts = new List<TrackLorlaZaData>();
                var combinedList = new List<Contact>();
                var fixedString = string.Empty;

                if (permissionGranted)
                {
                    // When the shared contact list is empty, a new ContactsManager is created and
                    // its list read; either way the contacts are cloned before use.
                    if(ContactsManager.Instance.ContactsList.Count == 0)
                    {
                        
                        var contactsManager = new ContactsManager();
                        foreach (var template in contactsManager.ContactsList)
                            combinedList.Add(template?.Clone() as Contact);
                    }
                    else
                    {
                        foreach (var template in ContactsManager.Instance.ContactsList)
                            combinedList.Add(template?.Clone() as Contact);
                    }
                }
                
                // Each tracker contact is cloned, so filling in UserName below does not change the
                // model's copies.
                foreach (var template in model.TrackLorlaZaContacts?.Contacts)
                    contacts.Add(template?.Clone() as TrackLorlaZaData);

                foreach (var existingContact in contacts)
                {
                    if (string.IsNullOrWhiteSpace(existingContact?.Mobile)) continue;
                    // Spaces are removed and the number is wrapped in a temporary Contact just to
                    // get its MatchingPhoneNumberEx form, which is compared by ordinal equality
                    // with each device contact's form.
                    var phoneNumber = existingContact?.Mobile?.Replace(" ", "");
                    var matchingContactNumber = new Contact {PhoneNumber = phoneNumber};
                    var contactToAdd =
                        combinedList?.FirstOrDefault(
                            contact =>
                                string.CompareOrdinal(contact?.MatchingPhoneNumberEx, matchingContactNumber?.MatchingPhoneNumberEx) == 0);
                    
                    if (contactToAdd != null)
                    {
                        existingContact.UserName = contactToAdd.Name?.Clone() as string;
                        // Every entry starts with a newline. Example: one matched and one
                        // unmatched contact give "\nName (number1)\nnumber2".
                        fixedString = fixedString + "\n" + existingContact.UserName + " (" + existingContact.MatchingPhoneNumber + ")";
                    }
                    else
                    {
                        fixedString = fixedString + "\n" + existingContact.MatchingPhoneNumber;
                    }
                }

                var message = Resources.GetString(Resource.String.parentTrackerPrivacyPolicyCreateBookingMessage);          
                // The contact list built above is inserted into the policy message through
                // string.Format.
                message = string.Format(message, fixedString);

                // Yes submits the booking; No does nothing, and since the submitting flag is
                // already clear, Book can be tapped again.
                var dialog = new LORRIRIAAlertDialogWithTwoButtons(Resources.GetString(Resource.String.parent_tracker_privacy),
                    message, Resources.GetString(Resource.String.yes), Resources.GetString(Resource.String.no),
                    () =>
                    {
                        BookingSubmission();
                        }, () =>
                        {
                        }
                   );
                dialog.Show(ParentFragmentManager, "ParentPolicyMessage");
            }
            else
            {
                // Without permission, the request is started on a background task; its answer
                // arrives in OnRequestPermissionsResult.
                Task.Factory.StartNew(RequestContactsPermission);
            }
        }
        
        private void RequestContactsPermission()
        {

            RequestPermissions(new []{ Android.Manifest.Permission.ReadContacts }, RcLastContactPermissionCheck);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            // Set on the shared model for every permission result, before the request code is
            // checked.
            GlobalBookerModel.Instance.GoingToSleepMode = true;

            if (requestCode == RcLastContactPermissionCheck)
            {
                var permissionGranted = false;

                // Only a single result that is Granted counts. Any other answer still reaches the
                // privacy dialog, because checkPermission is passed as false, which also prevents
                // asking again.
                if (grantResults.Length == 1 && grantResults[0] == Permission.Granted)
                {
                    if (requestCode == RcLastContactPermissionCheck)
                        permissionGranted = true;
                }
                
                ShowParentPrivacyPolicyAndAddContacts(permissionGranted, false);
            }

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
