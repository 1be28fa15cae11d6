/*
 * Drives the main booking screen: it builds the map, the pickup and destination rows, the
 * booking-feature carousel, the ETA label and the book-now and book-later buttons, and it reacts
 * to split-payment prompts. OnCreateView inflates the layout, wires every click handler, asks the
 * map fragment for its map asynchronously and subscribes to activity and model events. Taps on the
 * pickup or destination row open an AddressSelectionFragment. Its callback updates CurBooking,
 * clears the price and estimate, and refreshes the UI on the UI thread. Handlers share state
 * through fields such as CurBooking, _bookingAddress and several flags; _canLoadDetails, guarded
 * by _bookingDetailsLock, gates the split-payment status screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Widget;
using AndroidX.Fragment.App;
using Android.Views;
using System.Threading.Tasks;
using Android.Graphics;
using NordeRo.GlobalBooker.CustomControl;
using NordeRo.GlobalBooker.Models;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.Managers;
using Android.Provider;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Android.Text;
using Android.Text.Style;
using AndroidX.Core.Content;
using OperationCanceledException = System.OperationCanceledException;
using GoogleApiAvailability = Android.Gms.Common.GoogleApiAvailability;
using Xamarin.Essentials;
using Android.Telephony;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Adapters;
using NordeRo.GlobalBooker.Networking.GeocodeService;
using Android;
using Android.Graphics.Drawables;
using Android.Net;
using Android.Runtime;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Networking.Booking;
using NordeRo.GlobalBooker.ResponseData;
using Java.Lang;

namespace NordeRo.GlobalBooker.Fragments
{
    public partial class HomeFragment : Fragment, IOnMapReadyCallback, GoogleMap.IOnCameraMoveListener, GoogleMap.IOnCameraIdleListener, GoogleMap.IOnMyLocationButtonClickListener, GoogleMap.IOnCameraMoveStartedListener, IBackButton
    {
        public BookingDetails CurBooking { get; private set; }
        public TipInfo DefaultTip { get; private set; }
        public ServiceEstimateResponseData Estimate { get; private set; }
        public bool TipsCarouselSelected { get; set; }

        public bool IsDefaultCarType
        {
            // True when there is no booking or no pickup yet, or when the car type identifier
            // equals "-1" by ordinal comparison. A null CarType gives a null identifier, which
            // does not match "-1".
            get { return CurBooking?.Pickup == null || string.CompareOrdinal(CurBooking?.CarType?.Identifier, "-1") == 0; }
        }

        public bool IsDefaultPaymentMethod
        {
            // Compares the booking's payment method with that of BookingDefaults(). If both the
            // booking and that result are null, the two sides are both null and the property is
            // true.
            get { return CurBooking?.PaymentMethod == BookingDefaults()?.PaymentMethod; }
        }

        SupportMapFragment _mapFragment;
        /// <summary>
        /// Starts true, and the pickup callback sets it false after a camera move made from a
        /// searched address, marking that move as not caused by the location button.
        /// </summary>
        bool _mapMoveByLocationButton = true;
        readonly Action _onLogout;
        bool _showingGPSDialog = false;
        object _gpsDialogLock = new object();
        GoogleMap _map;
        RelativeLayout _rootLayout;
        LinearLayout _llPromotionAdLayout;
        TextView _txtPromotionAdLabel;
        LinearLayout _llPickupAddressDetails;
        TextView _txtPickAddress;
        View _addressSeparator;
        LinearLayout _llShowDestination;
        RelativeLayout _rlDestinationDetails;
        TextView _txtDestinationAddress;
        FrameLayout _hideDestinationView;
        ProgressBar _progressBar;
        LocationPinView _imgUserLocation;
        LinearLayout _btnLeftArrow;
        RecyclerView _rvCarousel;
        LinearLayout _btnRightArrow;
        LinearLayout _btnBookNow;
        /// <summary>
        /// ETA in minutes shown by _lblEtaMins when the view is created. Until it changes, the
        /// label reads 15 with the plural minutes text.
        /// </summary>
        int _eta = 15;
        TextView _lblEtaMins;
        ProgressBar _etaProgressBar;
        LinearLayout _btnBookLater;
        LinearLayout _llNonServicedAreaBookingOptions;
        LinearLayout _btnNonServiced;
        LinearLayout _llServicedAreaBookingOptions;

        object _bookingLock = new object();

        object _bookingDetailsLock = new object();

        CarousalCardAdapter _carousalCardAdapter;

        IGeocodeService _homeGeocodeService;
        IGeocodeService _roamingGeocodeService;
        bool _performReverseGeocodeOnLoad = true;
        /// <summary>
        /// Typed as object but handled as an Address. The pickup callback stores a cloned Address
        /// here and casts it back to read HomeScreenAddress.
        /// </summary>
        object _bookingAddress;
        ServiceDetails _serviceDetails;
        HostConfiguration _hostConfiguration;
        bool _checkNearbyCars;
        Handler _nearbyCarHandler;
        Java.Lang.Runnable _nearbyCarRunnable;
        string _serviceFailureMessage;

        List<NameIdentifierPair> _remarks;

        NameIdentifierPair _selectedRemark;

        List<BookingFeature> _bookingFeatures;

        bool _mapMoveBySearch = false;

        bool _submittingBooking;

        BookingDetailsFragment _bookingDetailsFragment;

        /// <summary>
        /// Gate for opening the booking status screen from split-payment prompts. OnCreateView sets
        /// it true and the prompt handlers set it false when they start that activity; later
        /// prompts return early until the view is created again.
        /// </summary>
        bool _canLoadDetails;

        DateTime _lastTripSummaryLoadTime = DateTime.MinValue;
        object _tripSummaryLock = new object();

        /// <summary>
        /// Map markers keyed by string. The dictionary is recreated empty on every OnCreateView.
        /// </summary>
        Dictionary<string, Marker> _vehicleMarkers;
        OnScrollListener _onScrollListener;
        PromotionCampaignDetails _promotionCampaignDetails;

        bool _ignoreClearAddress = false;
        bool _dataFieldsChecked = false;
        bool _skipPaymentMethodUpdate = false;

        /// <summary>
        /// Throttle that returns true at most once every two seconds, and it records the time as a
        /// side effect of returning true. The first call compares against DateTime.MinValue and so
        /// always passes; a second call 1.5 s later returns false and leaves the timestamp
        /// unchanged.
        /// </summary>
        bool CanLoadTripSummary
        {
            get 
            { 
                // The check and the timestamp update happen under one lock, so two callers cannot
                // both see more than two seconds elapsed and both pass.
                lock (_tripSummaryLock)
                {
                    double difference = (DateTime.UtcNow - _lastTripSummaryLoadTime).TotalSeconds;
                    if (difference > 2)
                    {
                        _lastTripSummaryLoadTime = DateTime.UtcNow;
                        return true;
                    }

                    return false;
                }
            }
        }
        GetServiceEstimateRequest _estimateRequest;

        int NearbyCarsCheckInterval
        {
            get
            {
                // Converts the remote setting from seconds to milliseconds. For example, 20 gives
                // 20000. A missing setting, or one that is 0 or negative, falls back to 15000.
                return GlobalBookerModel.Instance.RemoteSettings?.NearestVehiclesUpdateIntervalSeconds > 0 ? GlobalBookerModel.Instance.RemoteSettings?.NearestVehiclesUpdateIntervalSeconds * 1000 ?? 15000 : 15000;
            }
        }
        bool _forceOnbookingHistoryChanged;

        /// <summary>
        /// Request code 1000, available for matching a permission result back to this check.
        /// </summary>
        const int RcLastContactPermissionCheck = 1000;

        public HomeFragment() { }

        /// <summary>
        /// The parameterless constructor leaves _onLogout null, so any use of the action must allow
        /// for that.
        /// </summary>
        public HomeFragment(Action onLogout)
        {
            _onLogout = onLogout;
        }

        //Create home booking view.
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Flags reset on every view creation so a recreated view starts from the same state.
            _skipPaymentMethodUpdate = false;
            _forceOnbookingHistoryChanged = true;
            _homeGeocodeService = GlobalBookerModel.Instance.HomeGeocodeService;
            // The roaming geocoder is fetched only when roaming is enabled. Otherwise the field
            // keeps whatever it held before.
            if (GlobalBookerModel.Instance.AppConfiguration.RoamingEnabled)
            {
                _roamingGeocodeService = GlobalBookerModel.Instance.RoamingGeocodeService;
            }
            _vehicleMarkers = new Dictionary<string, Marker>();

            View retVal = inflater.Inflate(Resource.Layout.HomeFragment, null);

            _rootLayout = retVal.FindViewById<RelativeLayout>(Resource.Id.rootLayout);

            var toolbar = retVal.FindViewById<global::AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            toolbar?.SetBackgroundColor(new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));
            ((AppCompatActivity)Activity).SetSupportActionBar(toolbar);
            var actionBar = ((AppCompatActivity)Activity).SupportActionBar;
            actionBar.SetDisplayHomeAsUpEnabled(true);

            // Draws the menu icon into a 75 by 75 rectangle, using the colour parsed from a string
            // resource, and uses it as the up indicator.
            Bitmap menuIconBitmap = AppStyle.ImageOfMenuIcon(new RectF(0, 0, 75, 75), Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)));
            actionBar.SetHomeAsUpIndicator(new BitmapDrawable(Resources, menuIconBitmap));

            _llPromotionAdLayout = retVal.FindViewById<LinearLayout>(Resource.Id.llPromotionAdLayout);
            _llPromotionAdLayout.Visibility = ViewStates.Gone;

            _txtPromotionAdLabel = retVal.FindViewById<TextView>(Resource.Id.txtPromotionAdLabel);
            _txtPromotionAdLabel.Click += (sender, args) =>
            {
                // The click does nothing unless a campaign URL is present and promotion ads are
                // enabled.
                if(!string.IsNullOrWhiteSpace(_promotionCampaignDetails?.PromotionCampaignURL) && _promotionCampaignDetails.PromotionAdsEnabled)
                {
                    var url = _promotionCampaignDetails?.PromotionCampaignURL;
                    if(!(url.StartsWith($"{System.Uri.UriSchemeHttp}://") || url.StartsWith($"{System.Uri.UriSchemeHttps}://")))
                    {
                        url = $"{System.Uri.UriSchemeHttp}://" + url;
                    }

                    Intent webIntent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(url));
                    StartActivity(webIntent);
                }
            };
            // Selecting the TextView is what lets a marquee-style label scroll.
            _txtPromotionAdLabel.Selected = true;

            _llPickupAddressDetails = retVal.FindViewById<LinearLayout>(Resource.Id.llPickupAddressDetails);
            _llPickupAddressDetails.Click += (sender, args) =>
            {
                // The pickup's home or roaming status decides the geocoder. With roaming enabled,
                // a home pickup uses the home service and any other pickup uses the roaming one;
                // without roaming it is always the home service.
                var isHomeBooking = GlobalBookerModel.Instance.IsHomeLocation(CurBooking?.Pickup?.Address?.GEOLocation);
                var selectedLocation = new GEOLocation(_map?.CameraPosition?.Target);
				var isRoaming = GlobalBookerModel.Instance.AppConfiguration?.RoamingEnabled ?? false;

                // Clears the estimate and cancels any in-flight estimate request before the
                // address picker opens, so an old response cannot land on a pickup that is about
                // to change.
                ResetEstimate();
                _estimateRequest?.Cancel();
				FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, new AddressSelectionFragment(selectedLocation, CurBooking?.Pickup, true, true, 
				                                                                                                        isRoaming ? (isHomeBooking ? _homeGeocodeService : _roamingGeocodeService) : _homeGeocodeService, (location, fragment) =>
				{
					// Marks the coming camera move as coming from search, not from user dragging.
					_mapMoveBySearch = true;
					if(CurBooking != null)
					{
						ResetEstimate();

						CurBooking.Price = new BookingPrice { Type = BookingPriceType.None };
					}

					// Removes the picker first; the map and label updates are posted to the UI
					// thread afterwards.
					FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, fragment, true, true); 
					Activity?.RunOnUiThread(() => {
						// The flag is false while the camera moves to the chosen point. It is set
						// true only after the label has been filled from the chosen address.
						_ignoreClearAddress = false;
						var camPosition = CameraPosition.InvokeBuilder();
						camPosition.Target(new LatLng(location.Address.GEOLocation.Latitude, location.Address.GEOLocation.Longitude));
						// Uses the configured accept zoom when it is above 0, and otherwise zoom
						// 15. A null configuration makes the comparison false, so it also gets 15.
						camPosition.Zoom(GlobalBookerModel.Instance.AppConfiguration?.DefaultBookingAcceptZoomLevel > 0 ? GlobalBookerModel.Instance.AppConfiguration?.DefaultBookingAcceptZoomLevel ?? 2 : 15);
						var position = camPosition.Build();
						CameraUpdate update = CameraUpdateFactory.NewCameraPosition(position);
						_map.MoveCamera(update);
						// Keeps a cloned copy of the chosen address, or an empty Address when none
						// came back, so the cast on the next lines has a value to work on.
						_bookingAddress = location?.Address != null ? location?.Address?.Clone() as Address : new Address();
						// A remark with a blank name is treated as no remark.
						_selectedRemark = string.IsNullOrWhiteSpace(location?.Remark?.Name) ? null : location?.Remark?.Clone() as NameIdentifierPair;

						_txtPickAddress.Text = (_bookingAddress as Address).HomeScreenAddress;
						_ignoreClearAddress = true;
						_mapMoveByLocationButton = false;
						// UpdateUI runs only once the booking has been updated with the new
						// pickup, whatever message or error comes back.
						UpdateBookingWithPickup((booking, message, error) => {
							UpdateUI();
						});
					});
				}, fragment => {
					FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, fragment, true, true);
				}, !IsHomeBooking()));
            };

            _txtPickAddress = retVal.FindViewById<TextView>(Resource.Id.txtPickUpAddress);
            _addressSeparator = retVal.FindViewById<View>(Resource.Id.addressSeparator);

            _llShowDestination = retVal.FindViewById<LinearLayout>(Resource.Id.llShowDestination);
            _llShowDestination.Visibility = ViewStates.Gone;
            _llShowDestination.Click += (sender, args) =>
            {
                _llShowDestination.Visibility = ViewStates.Gone;
                _rlDestinationDetails.Visibility = ViewStates.Visible;
            };

            _rlDestinationDetails = retVal.FindViewById<RelativeLayout>(Resource.Id.rlDestinationDetails);
            _rlDestinationDetails.Click += (sender, args) =>
            {
                var isHomeBooking = GlobalBookerModel.Instance.IsHomeLocation(CurBooking?.Pickup?.Address?.GEOLocation);
                var selectedLocation = new GEOLocation(_map?.CameraPosition?.Target);
                var isRoaming = GlobalBookerModel.Instance.AppConfiguration?.RoamingEnabled ?? false;

                ResetEstimate();
                _estimateRequest?.Cancel();
				FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, new AddressSelectionFragment(selectedLocation, CurBooking?.Destination, false, false, 
				                                                                                                        isRoaming ? (isHomeBooking ? _homeGeocodeService : _roamingGeocodeService) : _homeGeocodeService, (location, fragment) =>
				{
					// The new destination is stored and the price is set to None only when a
					// booking exists. UpdateUI and UpdateEstimate still run in either case.
					if(CurBooking != null)
					{
						ResetEstimate();

						CurBooking.Destination = location;
						CurBooking.Price = new BookingPrice { Type = BookingPriceType.None };
					}
					FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, fragment, true, true);
					Activity?.RunOnUiThread(() => {
						UpdateUI();
                        UpdateEstimate();
					});
				}, fragment => {
					FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, fragment, true, true);
				}, !IsHomeBooking()));
            };
            _rlDestinationDetails.Visibility = ViewStates.Gone;

            _txtDestinationAddress = retVal.FindViewById<TextView>(Resource.Id.txtDestinationAddress);

            _hideDestinationView = retVal.FindViewById<FrameLayout>(Resource.Id.hideDestinationView);
            // Clears the destination and the estimate, then swaps the destination row back to the
            // show-destination prompt. This handler reads CurBooking without a null check.
            _hideDestinationView.Click += (sender, args) =>
            {
                CurBooking.Destination = null;
                ResetEstimate();
                _llShowDestination.Visibility = ViewStates.Visible;
                _rlDestinationDetails.Visibility = ViewStates.Gone;
            };

            _progressBar = retVal.FindViewById<ProgressBar>(Resource.Id.progressBar);

            _imgUserLocation = retVal.FindViewById<LocationPinView>(Resource.Id.imgUserLocation);

            _llNonServicedAreaBookingOptions = retVal.FindViewById<LinearLayout>(Resource.Id.llNonServicedAreaBookingOptions);
            _btnNonServiced = retVal.FindViewById<LinearLayout>(Resource.Id.btnNonServiced);
            _btnNonServiced.Click += (sender, args) =>
            {
                new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.non_service_area), Resources.GetString(Resource.String.non_service_area_message), null).Show(ParentFragmentManager, "Non Service Area Dialog");
            };

            _llServicedAreaBookingOptions = retVal.FindViewById<LinearLayout>(Resource.Id.llServicedAreaBookingOptions);

            _btnLeftArrow = retVal.FindViewById<LinearLayout>(Resource.Id.llLeftArrow);
            _btnLeftArrow.Click += (sender, args) =>
            {
                // The left arrow always jumps smoothly back to the first carousel card.
                _rvCarousel.SmoothScrollToPosition(0);
            };
            ImageView leftArrowImage = retVal.FindViewById<ImageView>(Resource.Id.imgLeftArrow);
            Bitmap leftArrowIcon = AppStyle.ImageOfLeftArrow(new RectF(0, 0, 19, 30), ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.carousalHighlightColor));
            leftArrowImage.SetImageBitmap(leftArrowIcon);

            _rvCarousel = retVal.FindViewById<RecyclerView>(Resource.Id.rvCourousal);

            _btnRightArrow = retVal.FindViewById<LinearLayout>(Resource.Id.llRightArrow);
            _btnRightArrow.Click += (sender, args) =>
            {
                // The right arrow scrolls horizontally by the carousel's Right edge coordinate,
                // which is roughly one view width further along.
                _rvCarousel.SmoothScrollBy(_rvCarousel.Right, _rvCarousel.ScrollY);
            };
            ImageView rightArrowImage = retVal.FindViewById<ImageView>(Resource.Id.imgRightArrow);
            Bitmap rightArrowIcon = AppStyle.ImageOfRightArrow(new RectF(0, 0, 19, 30), ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.carousalHighlightColor));
            rightArrowImage.SetImageBitmap(rightArrowIcon);

            _btnBookNow = retVal.FindViewById<LinearLayout>(Resource.Id.btnBookNow);
            _btnBookNow.Click += (sender, args) =>
            {
                if (CurBooking != null)
                {
                    // Book now stamps the booking as next-available at the current UTC time before
                    // submitting. Book later passes true and leaves the requested date as it is.
                    CurBooking.RequestedDateType = BookingDateType.NextAvailable;
                    CurBooking.RequestedDateUTC = DateTime.UtcNow;
                    CreateBooking(false);
                }
            };

            _lblEtaMins = retVal.FindViewById<TextView>(Resource.Id.lblEtaMins);
            _lblEtaMins.SetText(EtaDescription(_eta), TextView.BufferType.Spannable);

            _etaProgressBar = retVal.FindViewById<ProgressBar>(Resource.Id.etaProgressBar);

            _btnBookLater = retVal.FindViewById <LinearLayout>(Resource.Id.btnBookLater);
            _btnBookLater.Click += (sender, args) =>
            {
                if (CurBooking != null)
                    CreateBooking(true);
            };

            var bookingFeatures = new List<BookingFeature>();
            // Each configured feature's Clone() result is collected, and the list is sorted
            // ascending by Order for the carousel. A null configuration or feature list gives an
            // empty carousel.
            foreach (BookingFeature bf in GlobalBookerModel.Instance.AppConfiguration?.BookingFeatures ?? Enumerable.Empty<BookingFeature>())
                bookingFeatures.Add(bf.Clone() as BookingFeature);
	            _bookingFeatures = bookingFeatures?.OrderBy(bf => bf.Order)?.ToList();

            _carousalCardAdapter = new CarousalCardAdapter(_bookingFeatures, Fragment);

            GridLayoutManager carouselLayoutManager = new GridLayoutManager(Activity, 1);
            carouselLayoutManager.Orientation = GridLayoutManager.Horizontal;
            _rvCarousel.SetLayoutManager(carouselLayoutManager);
            // The scroll listener reports whether each arrow should show, and the arrows are
            // hidden with Gone, not Invisible.
            _onScrollListener = new OnScrollListener(carouselLayoutManager, (showLeftArrow, showRightArrow) =>
            {
                _btnLeftArrow.Visibility = showLeftArrow ? ViewStates.Visible : ViewStates.Gone;
                _btnRightArrow.Visibility = showRightArrow ? ViewStates.Visible : ViewStates.Gone;
                System.Diagnostics.Debug.WriteLine($"ShowLeftArrow : {showLeftArrow}, ShowRightArrow : {showRightArrow}");
            });
            _rvCarousel.AddOnScrollListener(_onScrollListener);
            _rvCarousel.SetAdapter(_carousalCardAdapter);
            _rvCarousel.SetItemAnimator(new DefaultItemAnimator());
            DividerItemDecoration dividerItemDecoration = new DividerItemDecoration(_rvCarousel.Context, carouselLayoutManager.Orientation);
            _rvCarousel.AddItemDecoration(dividerItemDecoration);

            _mapFragment = ChildFragmentManager.FindFragmentById(Resource.Id.map).JavaCast<SupportMapFragment>();

            // This moves the location button from top right to bottom right
            View locationButton = ((View)_mapFragment.View.FindViewById(int.Parse("1")).Parent).FindViewById(int.Parse("2"));
            // The cast assumes the button sits in a RelativeLayout. Setting AlignParentTop to 0
            // removes that rule so the bottom rule can take effect.
            RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)locationButton.LayoutParameters;
            // position on right bottom
            layoutParams.AddRule(LayoutRules.AlignParentTop, 0);
            layoutParams.AddRule(LayoutRules.AlignParentBottom, -1); // -1 means TRUE
            // Margins are in pixels: 30 on the right and 30 at the bottom.
            layoutParams.SetMargins(0, 0, 30, 30);

            // The map arrives later through IOnMapReadyCallback, so handlers that touch the map
            // must cope with it not being ready yet.
            _mapFragment.GetMapAsync(this);

            ((Activities.HomeActivity)Activity).OnClearBooking += OnClearBooking;
            ((Activities.HomeActivity)Activity).OnLocationUpdate += OnLocationUpdate;
            // Re-enables split-payment status navigation for this new view.
            _canLoadDetails = true;

            // The history subscription is made only if the model already has a BookingHistory when
            // the view is created.
            if (GlobalBookerModel.Instance.BookingHistory != null)
                GlobalBookerModel.Instance.BookingHistory.BookingHistoryChanged += OnBookingHistoryChanged;
            GlobalBookerModel.Instance.OnPromptForSplitPaymentBooking += OnPromptForSplitPaymentBooking;
            GlobalBookerModel.Instance.OnLogonPromptForSplitPaymentBooking += OnOnLogonPromptForSplitPaymentBooking;

            return retVal;
        }

        /// <summary>
        /// Builds "&lt;eta text&gt; &lt;n&gt;&lt;min or mins text&gt;" in upper case and enlarges
        /// the number by 1.5x. For eta 15 the plural resource is used and the span covers the two
        /// characters "15". Values of 1 or less, including 0, use the singular resource.
        /// </summary>
        SpannableString EtaDescription(int eta)
        {
            string minsText = Resources.GetString(eta > 1 ? Resource.String.mins : Resource.String.min).ToUpper();
            string etaText = Resources.GetString(Resource.String.eta).ToUpper();
            string description = $"{etaText} {eta}{minsText}".ToUpper();
            // The span start is the first ordinal match of the number's digits in the whole
            // description string.
            int start = description.IndexOf($"{eta}", StringComparison.Ordinal);
            int length = $"{eta}".Length;
            var spannable = new SpannableString(description.ToUpper());
            spannable.SetSpan(new RelativeSizeSpan(1.5f), start, start + length, SpanTypes.ExclusiveExclusive);
            return spannable;
        }

		#region Handle Bookings

		/// <summary>
		/// Shows the error in a dialog, or opens the booking status activity once when a split
		/// booking exists. When the home fragment is not visible, it first calls
		/// ClearVisibleActivity; after that both branches run the same steps.
		/// </summary>
		void OnPromptForSplitPaymentBooking(object sender, string errorMessage)
        {
            if(FragmentsManager.Instance.IsHomeFragmentVisible((AppCompatActivity)Activity))
            {
                lock (_bookingDetailsLock)
                {
                    // The lock covers only the read of the flag. The dialog or activity is started
                    // outside it.
                    if (!_canLoadDetails) return;
                }
                if (!string.IsNullOrWhiteSpace(errorMessage))
                    new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.split_payments), errorMessage, null).Show(ParentFragmentManager, "Split Payment Error");
                else
                {
                    if (GlobalBookerModel.Instance.SplitBooking != null)
                    {
                        lock (_bookingDetailsLock)
                        {
                            // Cleared before StartActivity, so any further prompts return early
                            // and do not open a second status screen.
                            _canLoadDetails = false;
                        }
                        StartActivity(new Intent(Activity, typeof(Activities.BookingStatusActivity)));
                    }
                }
            }
            else
            {
                FragmentsManager.Instance.ClearVisibleActivity();
                lock (_bookingDetailsLock)
                {
                    if (!_canLoadDetails) return;
                }
                if (!string.IsNullOrWhiteSpace(errorMessage))
                    new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.split_payments), errorMessage, null).Show(ParentFragmentManager, "Split Payment Error");
                else
                {
                    if (GlobalBookerModel.Instance.SplitBooking != null)
                    {
                        lock (_bookingDetailsLock)
                        {
                            _canLoadDetails = false;
                        }
                        StartActivity(new Intent(Activity, typeof(Activities.BookingStatusActivity)));
                    }
                }
            }
        }

        void OnOnLogonPromptForSplitPaymentBooking(object sender, string errorMessage)
        {
            // Waits three seconds and then runs ShowSplitPayment as a task continuation. The
            // original prompt thread does not block.
            Task.Delay(new TimeSpan(0, 0, 0, 3)).ContinueWith((t) => ShowSplitPayment(errorMessage));
        }

        /// <summary>
        /// Same gate and outcome as the prompt handler, without the visibility check.
        /// </summary>
        void ShowSplitPayment(string errorMessage)
        {
            lock (_bookingDetailsLock)
            {
                if (!_canLoadDetails) return;
            }
            if (!string.IsNullOrWhiteSpace(errorMessage))
                new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.split_payments), errorMessage, null).Show(ParentFragmentManager, "Split Payment Error");
            else
            {
                if (GlobalBookerModel.Instance.SplitBooking != null)
                {
                    lock (_bookingDetailsLock)
                    {
                        // Cleared under the lock before starting the status activity, so
                        // concurrent or later prompts are ignored until the view is recreated.
                        _canLoadDetails = false;
                    }
                    StartActivity(new Intent(Activity, typeof(Activities.BookingStatusActivity)));
                }
            }
        }

        #endregion
    }
}
