/*
 * Shows the summary screen for a finished trip: a static map centred on the pickup, the pickup and
 * destination addresses, a list of booking-detail rows, and a star rating the rider can submit.
 * OnCreateView wires the views, then picks home or roaming settings from whether the pickup is the
 * home location, fills the remarks and the row list, and builds the address text. The adapter
 * reads each row's text back through the IBookingDetails properties, which derive it from _booking
 * and _fleetServiceSettings. Rating and tip changes go to GlobalBookerModel, and a finished rating
 * or the back button hands the fragment to the _onDone callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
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
using NordeRo.GlobalBooker.Adapters;
using NordeRo.GlobalBooker.CustomControl;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.ItemDecorations;
using NordeRo.GlobalBooker.Models;
using Fragment = AndroidX.Fragment.App.Fragment;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using ActionBar = AndroidX.AppCompat.App.ActionBar;

namespace NordeRo.GlobalBooker.Fragments
{
    public class TripSummaryFragment : Fragment, IBackButton, IOnMapReadyCallback, IBookingDetails
    {
        private RelativeLayout _rootLayout;
        /// <summary>
        /// Called both by the back button and after the rating result dialog is dismissed, so the
        /// owner decides how to close the screen.
        /// </summary>
        private readonly Action<TripSummaryFragment> _onDone;
        private LinearLayout _llRatingFeedback;
        private LinearLayout _llRatingBar;
        private RatingBar _ratingBar;
        private TextView _lblAddressInfo;
        private ProgressBar _progressBar;
        private readonly Booking _booking;
        /// <summary>
        /// Set only in UpdateBookingItemTypes, from the service details entry whose Identifier
        /// matches the booking's fleet; PaymentDescription reads it, so it stays null until service
        /// details arrive.
        /// </summary>
        private FleetServiceSettings _fleetServiceSettings;
        private SupportMapFragment _mapFragment;
        private GoogleMap _map;
        private RecyclerView _rvBookingDetails;
        private BookingDetailsListAdapter _bookingDetailsListAdapter;
        /// <summary>
        /// Rebuilt by SetupRemarks; after it runs it always has at least the "none" entry.
        /// </summary>
        private List<NameIdentifierPair> _remarks = new List<NameIdentifierPair>();
        /// <summary>
        /// Starts at 5 and holds the last star value the user picked; SubmitRating sends this
        /// value, so the feedback buttons reuse the low rating chosen before them.
        /// </summary>
        private int _rating = 5;
        /// <summary>
        /// The order of entries here is the order of rows in the details list; the same list
        /// instance is given to the adapter.
        /// </summary>
        private readonly List<BookingItemType> _bookingItemTypes = new List<BookingItemType>();
        /// <summary>
        /// True only while a roaming service-details request is pending, so its callback knows to
        /// refresh the adapter once.
        /// </summary>
        private bool _notifyOnBookingDetails = false;

        public TripSummaryFragment(Booking booking, Action<TripSummaryFragment> onDone)
        {
            _booking = booking;
            _onDone = onDone;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated with a null parent.
            View view = inflater.Inflate(Resource.Layout.TripSummaryFragment, null);

            _rootLayout = view.FindViewById<RelativeLayout>(Resource.Id.rootLayout);
            Toolbar toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar?.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));
            ((AppCompatActivity)Activity).SetSupportActionBar(toolbar);
            ActionBar actionBar = ((AppCompatActivity)Activity).SupportActionBar;
            actionBar.SetDisplayHomeAsUpEnabled(true);
            if (toolbar != null)
                toolbar.NavigationClick += (sender, args) => { OnBackButtonClick(); };

            _llRatingFeedback = view.FindViewById<LinearLayout>(Resource.Id.llRatingFeedback);
            // The six buttons are filled by position 0 to 5 from this list. ElementAt needs at
            // least six options, and a null list leaves each button's text and tag null.
            // FeedbackOptionClicked then ignores those buttons because their tag cannot be parsed.
            IList<NameIdentifierPair> feedbackOptions = GlobalBookerModel.Instance.AppConfiguration.DriverRatingFeedbackOptions;
            Button btnFeedbackOption1 = view.FindViewById<Button>(Resource.Id.btnFeedbackOption1);
            btnFeedbackOption1.Text = feedbackOptions?.ElementAt(0)?.Name;
            btnFeedbackOption1.Tag = feedbackOptions?.ElementAt(0)?.Identifier;
            btnFeedbackOption1.Click += FeedbackOptionClicked;
            Button btnFeedbackOption2 = view.FindViewById<Button>(Resource.Id.btnFeedbackOption2);
            btnFeedbackOption2.Text = feedbackOptions?.ElementAt(1)?.Name;
            btnFeedbackOption2.Tag = feedbackOptions?.ElementAt(1)?.Identifier;
            btnFeedbackOption2.Click += FeedbackOptionClicked;
            Button btnFeedbackOption3 = view.FindViewById<Button>(Resource.Id.btnFeedbackOption3);
            btnFeedbackOption3.Text = feedbackOptions?.ElementAt(2)?.Name;
            btnFeedbackOption3.Tag = feedbackOptions?.ElementAt(2)?.Identifier;
            btnFeedbackOption3.Click += FeedbackOptionClicked;
            Button btnFeedbackOption4 = view.FindViewById<Button>(Resource.Id.btnFeedbackOption4);
            btnFeedbackOption4.Text = feedbackOptions?.ElementAt(3)?.Name;
            btnFeedbackOption4.Tag = feedbackOptions?.ElementAt(3)?.Identifier;
            btnFeedbackOption4.Click += FeedbackOptionClicked;
            Button btnFeedbackOption5 = view.FindViewById<Button>(Resource.Id.btnFeedbackOption5);
            btnFeedbackOption5.Text = feedbackOptions?.ElementAt(4)?.Name;
            btnFeedbackOption5.Tag = feedbackOptions?.ElementAt(4).Identifier;
            btnFeedbackOption5.Click += FeedbackOptionClicked;
            Button btnFeedbackOption6 = view.FindViewById<Button>(Resource.Id.btnFeedbackOption6);
            btnFeedbackOption6.Text = feedbackOptions?.ElementAt(5)?.Name;
            btnFeedbackOption6.Tag = feedbackOptions?.ElementAt(5)?.Identifier;
            btnFeedbackOption6.Click += FeedbackOptionClicked;

            _llRatingBar = view.FindViewById<LinearLayout>(Resource.Id.llRatingbar);
            _ratingBar = view.FindViewById<RatingBar>(Resource.Id.ratingbar);
            // Star values from 3 up are submitted at once without a reason. Values 1 and 2 swap
            // the star row for the feedback buttons, and choosing one submits. For example,
            // tapping 2 stars stores 2 and shows the buttons; then tapping an option tagged "4"
            // sends rating 2 with identifier 4 and the button's text.
            _ratingBar.RatingBarChange += (sender, args) =>
            {
                // Ignores programmatic changes so only a user action can submit.
                if (!args.FromUser)
                    return;

                // Once a value below 1 is stored, later changes return here before updating the
                // stored value.
                if (_rating < 1)
                    return;

                // The cast truncates, so 2.5 stars becomes 2 and takes the feedback path.
                _rating = (int)args.Rating;

                if (_rating > 2)
                {
                    SubmitRating(null, null);
                }
                else
                {
                    _llRatingBar.Visibility = ViewStates.Gone;
                    _llRatingFeedback.Visibility = ViewStates.Visible;
                }
            };

            _lblAddressInfo = view.FindViewById<TextView>(Resource.Id.lblAddressInfo);
            _mapFragment = ChildFragmentManager.FindFragmentById(Resource.Id.map).JavaCast<SupportMapFragment>();
            _mapFragment?.GetMapAsync(this);

            _rvBookingDetails = view.FindViewById<RecyclerView>(Resource.Id.rvBookingDetails);
            // CallingFragment is passed as a method group, so the adapter pulls row text from this
            // fragment's IBookingDetails properties.
            _bookingDetailsListAdapter = new BookingDetailsListAdapter(_bookingItemTypes, CallingFragment, OnBookingItemClicked);
            LinearLayoutManager llm;
            llm = new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false);
            _rvBookingDetails?.SetLayoutManager(llm);
            _rvBookingDetails?.SetAdapter(_bookingDetailsListAdapter);
            _rvBookingDetails?.SetItemAnimator(new DefaultItemAnimator());

            BookingDetailsItemDecoration itemDecoration = new BookingDetailsItemDecoration(_rvBookingDetails?.Context);
            _rvBookingDetails?.AddItemDecoration(itemDecoration);

            _bookingDetailsListAdapter.NotifyDataSetChanged();

            _progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);

            GlobalBookerModel GbModel = GlobalBookerModel.Instance;
            // A home pickup uses the cached home service details directly. Any other pickup asks
            // the model for details, with UpdateBookingItemTypes as the callback.
            if (GbModel.IsHomeLocation(_booking?.Pickup?.Address?.GEOLocation))
            {
                SetupRemarks(true);
                UpdateBookingItemTypes(GbModel.HomeServiceDetails);
            }
            else
            {
                SetupRemarks(false);
                // Set before the request so the callback calls NotifyDataSetChanged once the row
                // list is rebuilt.
                _notifyOnBookingDetails = true;
                GbModel.GetServiceDetails(_booking?.Pickup?.Address?.GEOLocation, false, UpdateBookingItemTypes);
            }

            TopDownView customTopDownView = view.FindViewById<TopDownView>(Resource.Id.customTopDownView);
            customTopDownView.UpdateFillColor(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor));

            // Needs _booking only, so it can run before the service details arrive.
            UpdateUI();

            return view;
        }

        public override void OnDestroyView()
        {
            // Empties the remarks and row lists before the view is torn down.
            _remarks?.Clear();
            _bookingItemTypes?.Clear();
            base.OnDestroyView();
        }

        #region Event Handlers

        private void FeedbackOptionClicked(object sender, EventArgs e)
        {
            if (!(sender is Button btn))
                return;

            // The tag holds the option's identifier; a tag that is not an integer, including a
            // null one, makes the click do nothing.
            if (!int.TryParse(btn.Tag?.ToString(), out var ratingIdentifier))
                return;
            string remarks = btn.Text;
            SubmitRating(ratingIdentifier, remarks);
        }

        /// <summary>
        /// The tip row adds or raises the tip after the trip: the chosen tip is sent to the server
        /// with the booking's update and the row shows it.
        /// </summary>
        private void OnBookingItemClicked(BookingItemType itemType)
        {
            // Only the tip row responds to clicks; every other row type returns here.
            if (itemType != BookingItemType.Tip)
                return;

            new TipSelectionDialogFragment(_booking.Tip?.Clone() as TipInfo, true, tip =>
            {
                _progressBar.Visibility = ViewStates.Visible;
                // The progress bar stays visible until the callback returns on the UI thread. Then
                // the rows are redrawn so the tip row shows the new value, and the server message
                // is shown under the tip title. Activity?. skips the UI work if the fragment is no
                // longer attached.
                GlobalBookerModel.Instance.UpdateBooking(_booking, tip, null, _booking.IsPreferredService, null, null, (isSuccess, message) => Activity?.RunOnUiThread(() =>
                {
                    _progressBar.Visibility = ViewStates.Gone;
                    _bookingDetailsListAdapter.NotifyDataSetChanged();
                    new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.tip), message).Show(ParentFragmentManager, "Tip Update Dialog");
                }));
            }).Show(ParentFragmentManager, "Select Tip");
        }

        /// <summary>
        /// The star path passes null for both arguments; the feedback path passes the option's
        /// identifier and button text. The stored _rating is sent in both cases.
        /// </summary>
        private void SubmitRating(int? ratingIdentifier, string remarks)
        {
            Activity?.RunOnUiThread(() =>
            {
                _progressBar.Visibility = ViewStates.Visible;
            });

            GlobalBookerModel.Instance.RateTrip(_booking, _rating, ratingIdentifier, remarks, message =>
            {
                Activity?.RunOnUiThread(() =>
                {
                    _progressBar.Visibility = ViewStates.Gone;
                });

                // The fragment is handed to _onDone only from this dialog's callback.
                new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.driver_rating), message, () =>
                {
                    _onDone?.Invoke(this);
                }).Show(ParentFragmentManager, "Trip Rating Dialog");
            });
        }

        #endregion

        #region Helpers

        private void SetupRemarks(bool isHome)
        {
            // isHome selects between the home and roaming remark lists and booking defaults; a
            // missing Pickup list leaves remarksFromDriver null, so only the built-in entries are
            // added.
            List<NameIdentifierPair> remarksFromDriver = isHome
                ? GlobalBookerModel.Instance.HomeRemarks?.Pickup?.ToList()
                : GlobalBookerModel.Instance.RoamingRemarks?.Pickup?.ToList();

            CustomerBookingDefaults bookingDefaults = isHome
                ? GlobalBookerModel.Instance.HomeBookingDefaults
                : GlobalBookerModel.Instance.RoamingBookingDefaults;

            _remarks ??= new List<NameIdentifierPair>();
            _remarks?.Clear();
            // The "none" entry goes first, ahead of the driver's remarks.
            NameIdentifierPair clearRemark = new NameIdentifierPair { Name = Resources.GetString(Resource.String.none), Identifier = "MTICLEARREMARK" };
            _remarks?.Add(clearRemark);
            if (remarksFromDriver != null)
            { 
                foreach (var driverRemark in remarksFromDriver)
                    _remarks?.Add(driverRemark);
            }
            
            // When free-form remarks are allowed, an entry with an empty name and identifier is
            // put ahead of "none". For example, two driver remarks give [empty, none, r1, r2].
            if (bookingDefaults?.AllowFreeFormRemarks ?? false)
                _remarks.Insert(0, new NameIdentifierPair{Identifier = string.Empty, Name = string.Empty});

            // The entry whose Identifier equals the pickup's Identifier takes the booking's remark
            // text as its name; nothing changes if no entry matches.
            if (!string.IsNullOrWhiteSpace(_booking.Pickup?.Remark?.Name))
            {
                NameIdentifierPair selectedRemark = _remarks?.FirstOrDefault(remark => string.CompareOrdinal(remark?.Identifier, _booking?.Pickup?.Identifier) == 0);
                if (selectedRemark != null)
                    selectedRemark.Name = _booking.Pickup.Remark.Name;
            }
        }

        private void UpdateBookingItemTypes(ServiceDetails serviceDetails)
        {
            _fleetServiceSettings = serviceDetails?.FleetSettings?.FirstOrDefault(fs => string.CompareOrdinal(fs.Identifier, _booking?.Fleet?.Identifier) == 0);

            // Rebuilt from scratch on each call, so calling it again gives no duplicate rows.
            _bookingItemTypes.Clear();
            // Pickup time and payment type rows are always present; the booking number row appears
            // only when a user reference exists.
            _bookingItemTypes.Add(BookingItemType.PickupTime);

            if (!string.IsNullOrWhiteSpace(_booking?.Identifier?.UserBookingReference))
                _bookingItemTypes.Add(BookingItemType.BookingNumber);

            _bookingItemTypes.Add(BookingItemType.PaymentType);

            // A known vehicle description shows the car number row; otherwise the car type row is
            // shown.
            if (!string.IsNullOrWhiteSpace(_booking?.VehicleDescription) || !string.IsNullOrWhiteSpace(_booking?.BookingStatus?.Vehicle?.Description))
                _bookingItemTypes.Add(BookingItemType.CarNumber);
            else
                _bookingItemTypes.Add(BookingItemType.CarType);

            // The first pass counts a tip only if the booking already has one, and a bid only if
            // the price type is Bid with a destination.
            bool hasTip = _booking.PaymentMethod == BookingPaymentMethod.Card && (_fleetServiceSettings?.TipsEnabled ?? false) && serviceDetails?.Tips?.Count > 0 && _booking.Tip != null;
            bool hasBid = _booking?.Destination != null && _booking?.Price?.Type == BookingPriceType.Bid;
            bool hasQuote = _booking?.Destination != null && _booking?.Price?.Type == BookingPriceType.Quote && _booking?.Price?.Amount > 0;

            // When neither matched, the tip row is allowed without an existing tip, and a
            // fixed-price bid counts if enabled, not a quote, and an estimate exists. For example,
            // a card payment with tips enabled, no tip yet, and a quote of 20 gives a Tip row and
            // a Quote row.
            if (!hasTip && !hasBid)
            {
                hasTip = _booking.PaymentMethod == BookingPaymentMethod.Card && (_fleetServiceSettings?.TipsEnabled ?? false) && serviceDetails?.Tips?.Count > 0;
                if (!hasQuote && (_fleetServiceSettings?.FixedPriceBidEnabled ?? false))
                    hasBid = _booking?.Destination != null && _booking?.Price?.Estimate > 0;
            }

            if (hasTip)
                _bookingItemTypes.Add(BookingItemType.Tip);

            // A quote wins over a bid, so at most one price row is added.
            if (hasQuote)
                _bookingItemTypes.Add(BookingItemType.Quote);
            else if (hasBid)
                _bookingItemTypes.Add(BookingItemType.Bid);

            if (!string.IsNullOrWhiteSpace(_booking?.Pickup?.Remark?.Name))
                _bookingItemTypes.Add(BookingItemType.Remarks);

            if ((_fleetServiceSettings?.PreferredServiceEnabled ?? false) && _booking.PaymentMethod == BookingPaymentMethod.Card)
                _bookingItemTypes.Add(BookingItemType.PreferredService);

            if (_booking?.IsPreferredDriver ?? false)
                _bookingItemTypes.Add(BookingItemType.PreferredDriver);

            if (!string.IsNullOrWhiteSpace(_booking?.PromoCode))
                _bookingItemTypes.Add(BookingItemType.Promocode);

            // Clearing the flag first means only the first callback after a roaming request
            // refreshes the adapter.
            if (_notifyOnBookingDetails)
            {
                _notifyOnBookingDetails = false;
                _bookingDetailsListAdapter.NotifyDataSetChanged();
            }
        }

		/// <summary>
		/// Builds one string with a pickup block and, only for a valid destination location, a
		/// destination block, then colours each label and address with spans. Each span starts at
		/// the newline just before its text and runs one character past the text. For example, "\n"
		/// gives pickupLabelStart 0, and "PICKUP" (6 letters) is coloured over [0, 7).
		/// </summary>
		private void UpdateUI()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("\n");
			int? pickupLabelStart = stringBuilder.ToString()?.Length - 1;
			stringBuilder.Append(Resources.GetString(Resource.String.pickup).ToUpper());

			stringBuilder.Append("\n");
			// Points at the newline just appended, so the address span covers that newline plus
			// the address.
			int? pickupAddressStart = stringBuilder.ToString()?.Length - 1;

			// Both lines give "Line1, Line2". Only the first gives Line1 followed by the blank
			// second line. Only the second gives Line2 alone.
			string pickupAddress = !string.IsNullOrWhiteSpace(_booking?.Pickup?.Address?.AddressLine1) ? (!string.IsNullOrWhiteSpace(_booking?.Pickup?.Address?.AddressLine2) ? (_booking?.Pickup?.Address?.AddressLine1 + ", " + _booking?.Pickup?.Address?.AddressLine2) : (_booking?.Pickup?.Address?.AddressLine1 + _booking?.Pickup?.Address?.AddressLine2)) : (_booking?.Pickup?.Address?.AddressLine2 ?? string.Empty);
			int? pickupAddressLength = pickupAddress?.Length;
			// pickupAddress is empty when both address lines are missing.
			stringBuilder.Append(pickupAddress.ToUpper());

			// Both span colours are white, so the spans only set the colour of the whole text.
			Color destinationBackgroundForegroundColor = Color.White;
			Color destinationFieldForegroundColor = Color.White;
			SpannableStringBuilder spannableStringBuilder = null;
			// The destination block is built only when the destination has a valid location,
			// whatever its address lines hold.
			if (_booking?.Destination?.Address?.GEOLocation?.IsValidLocation() == true)
			{
				// The blank line separates the pickup and destination blocks, and the label span
				// starts at its second newline.
				stringBuilder.Append("\n\n");
				int? destinationLabelStart = stringBuilder.ToString()?.Length - 1;
				string destinationLabel = Resources.GetString(Resource.String.destination).ToUpper();
				int destinationLabelLength = destinationLabel.Length;
				stringBuilder.Append(destinationLabel);

				stringBuilder.Append("\n");
				int? destinationAddressStart = stringBuilder.ToString()?.Length - 1;

				string destinationAddress = !string.IsNullOrWhiteSpace(_booking?.Destination?.Address?.AddressLine1) ? (!string.IsNullOrWhiteSpace(_booking?.Destination?.Address?.AddressLine2) ? (_booking?.Destination?.Address?.AddressLine1 + ", " + _booking?.Destination?.Address?.AddressLine2) : (_booking?.Destination?.Address?.AddressLine1 + _booking?.Destination?.Address?.AddressLine2)) : (_booking?.Destination?.Address?.AddressLine2 ?? string.Empty);
				int? destinationAddressLength = destinationAddress?.Length;
				stringBuilder.Append(destinationAddress.ToUpper());

				stringBuilder.Append("\n");
				spannableStringBuilder = new SpannableStringBuilder(stringBuilder.ToString());
				spannableStringBuilder.SetSpan(new ForegroundColorSpan(destinationFieldForegroundColor), pickupLabelStart.Value, pickupLabelStart.Value + Resources.GetString(Resource.String.pickup).Length + 1, SpanTypes.ExclusiveExclusive);
				spannableStringBuilder.SetSpan(new ForegroundColorSpan(destinationBackgroundForegroundColor), pickupAddressStart.Value, pickupAddressStart.Value + pickupAddressLength.Value + 1, SpanTypes.ExclusiveExclusive);
				spannableStringBuilder.SetSpan(new ForegroundColorSpan(destinationFieldForegroundColor), destinationLabelStart.Value, destinationLabelStart.Value + destinationLabelLength + 1, SpanTypes.ExclusiveExclusive);
				spannableStringBuilder.SetSpan(new ForegroundColorSpan(destinationBackgroundForegroundColor), destinationAddressStart.Value, destinationAddressStart.Value + destinationAddressLength.Value + 1, SpanTypes.ExclusiveExclusive);
			}
			else
			{
				// The trailing newline keeps the layout the same as the destination branch, which
				// also ends with one.
				stringBuilder.Append("\n");
				spannableStringBuilder = new SpannableStringBuilder(stringBuilder.ToString());
				spannableStringBuilder.SetSpan(new ForegroundColorSpan(destinationFieldForegroundColor), pickupLabelStart.Value, pickupLabelStart.Value + Resources.GetString(Resource.String.pickup).Length + 1, SpanTypes.ExclusiveExclusive);
				spannableStringBuilder.SetSpan(new ForegroundColorSpan(destinationBackgroundForegroundColor), pickupAddressStart.Value, pickupAddressStart.Value + pickupAddressLength.Value + 1, SpanTypes.ExclusiveExclusive);
			}
			_lblAddressInfo.SetText(spannableStringBuilder, TextView.BufferType.Spannable);
		}

		#endregion

		/// <summary>
		/// Lets the adapter get this fragment as its IBookingDetails source.
		/// </summary>
		public IBookingDetails CallingFragment()
        {
            return this;
        }

        #region IBackButton

        public void OnBackButtonClick()
        {
            _onDone?.Invoke(this);
        }

        #endregion

        #region IOnMapReadyCallback

        /// <summary>
        /// All gestures and the location button are turned off, so the map is a fixed preview
        /// centred on the pickup.
        /// </summary>
        public void OnMapReady(GoogleMap googleMap)
        {
            if (googleMap == null)
                return;

            _map = googleMap;
            googleMap.UiSettings.CompassEnabled = false;
            googleMap.UiSettings.RotateGesturesEnabled = false;
            googleMap.UiSettings.ScrollGesturesEnabled = false;
            googleMap.UiSettings.TiltGesturesEnabled = false;
            googleMap.UiSettings.ZoomGesturesEnabled = false;
            googleMap.UiSettings.MyLocationButtonEnabled = false;

            GlobalBookerModel model = GlobalBookerModel.Instance;

            LatLng pickUpLocation = null;

			// With no pickup location, the camera uses the model's last known location.
			if (_booking.Pickup?.Address?.GEOLocation == null)
			{
                pickUpLocation = new LatLng(GlobalBookerModel.Instance.LastLocation.Latitude, GlobalBookerModel.Instance.LastLocation.Longitude);
            }
			else
			{
				pickUpLocation = new LatLng((double)_booking?.Pickup?.Address?.GEOLocation?.Latitude, (double)_booking?.Pickup?.Address?.GEOLocation?.Longitude);
			}

			CameraPosition.Builder camera = CameraPosition.InvokeBuilder();
            camera.Target(pickUpLocation);
            // Uses the configured zoom when it is above 0, otherwise 15. A null configuration, or
            // a level of 0, gives 15; a level of 17 gives 17.
            camera.Zoom((model.AppConfiguration?.DefaultBookingAcceptZoomLevel > 0 ? model.AppConfiguration?.DefaultBookingAcceptZoomLevel : 15).Value);
            CameraPosition cameraPosition = camera.Build();
            CameraUpdate cameraUpdate = CameraUpdateFactory.NewCameraPosition(cameraPosition);
            googleMap.MoveCamera(cameraUpdate);
        } 

        #endregion

        #region IBookingDetails

        /// <summary>
        /// Each IBookingDetails member below gives the text or state the adapter shows for one row
        /// type.
        /// </summary>
        public bool HideDetailsViewVisible => true;

        public SpannableString EtaDescription => new SpannableString("");

        public string PickupTimeDescription => _booking?.BookingDetailTimeDescription.ToUpper();

        public string BookingNumberDescription => "#" + _booking?.Identifier?.UserBookingReference;

        public string BookingSplitPaymentDescription => "";

        /// <summary>
        /// Returns the fixed text "0" for this screen.
        /// </summary>
        public string ParentTrackerDescription => "0";

        public string PaymentDescription
        {
            get
            {
                // Uses an empty string when the fleet settings are missing or have no description
                // for the payment method.
                string paymentMethod = _fleetServiceSettings?.PaymentMethodDescription((BookingPaymentMethod)_booking?.PaymentMethod);
                if (string.IsNullOrWhiteSpace(paymentMethod))
                    paymentMethod = string.Empty;

                // A split payment on a booking this user owns shows the "split" text, checking
                // both the booking and its status. Otherwise a card payment adds the card name,
                // for example "Card - Work".
                if ((_booking?.BookingOwner ?? false) || _booking?.BookingStatus?.BookingOwner == true)
                    if ((_booking?.IsSplitPayment ?? false) || _booking?.BookingStatus?.IsSplitPayment == true)
                        return Application.Context.GetString(Resource.String.split);

                return _booking?.PaymentMethod == BookingPaymentMethod.Card ? (!string.IsNullOrWhiteSpace(_booking.Card?.CardName) ? paymentMethod + " - " + _booking.Card?.CardName : paymentMethod) : paymentMethod;
            }
        }
        
        public string CarTypeDescription
        {
            get
            {
                // The booking's own vehicle description wins over the status vehicle. Without
                // either, the car type identifier "0" shows the "any" text, and any other
                // identifier shows the car type name.
                if (!string.IsNullOrWhiteSpace(_booking.VehicleDescription?.Trim()))
                    return _booking.VehicleDescription;
                else if (!string.IsNullOrWhiteSpace(_booking.BookingStatus?.Vehicle?.Description?.Trim()))
                    return _booking.BookingStatus.Vehicle.Description;
                else
                    return _booking?.CarType?.Identifier == "0" ? Resources.GetString(Resource.String.any) : _booking?.CarType?.Name;
            }
        }

        /// <summary>
        /// A tip shows its name only when its amount is above 0; otherwise the row reads "none".
        /// </summary>
        public string TipDescription => _booking?.Tip?.Amount > 0 ? _booking?.Tip?.Name : Resources.GetString(Resource.String.none);

        public string RemarksDescription => string.IsNullOrWhiteSpace(_booking?.Pickup?.Remark?.Name) ? Resources.GetString(Resource.String.none) : _booking?.Pickup?.Remark?.Name;

		/// <summary>
		/// The amount is cast to int, so 12.75 with symbol "$" shows "$12". A zero amount or
		/// another price type shows "none".
		/// </summary>
		public string BidDescription => _booking?.Price?.Type == BookingPriceType.Bid && _booking?.Price?.Amount > 0 
            ? $"{_booking?.CurrencySymbol}{(int)_booking?.Price?.Amount}" : Resources.GetString(Resource.String.none);

        public string QuoteDescription => _booking?.Price?.Type == BookingPriceType.Quote && _booking?.Price?.Amount > 0 
            ? $"{_booking?.CurrencySymbol}{(int)_booking?.Price?.Amount}" : Resources.GetString(Resource.String.none);

        /// <summary>
        /// Picks the "using" or "not using" text; a null booking or flag reads as not using.
        /// </summary>
        public string PreferredServiceDescription => Resources.GetString(_booking?.IsPreferredService == true ? Resource.String.@using : Resource.String.not_using);

        public string PreferredDriverDescription => string.IsNullOrWhiteSpace(_booking?.PreferredDriverNumber) ? string.Empty : _booking?.PreferredDriverNumber;

        public string PromoCodeDescription => string.IsNullOrWhiteSpace(_booking?.PromoCode) ? string.Empty : _booking?.PromoCode;

        #endregion
    }
}
