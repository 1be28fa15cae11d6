/*
 * Builds the booking status screen from one Booking and keeps it current by listening to the
 * booking's status updates while resumed, redrawing on the UI thread. The detail rows are chosen
 * once in UpdateBookingItemTypes, and the adapter reads their text through the IBookingDetails
 * members. Cancel, the owner's options and the invitation answer each call GlobalBookerModel and
 * come back on the UI thread. The _done flag stops the trip-complete path from running the
 * callback again once the screen has closed, been cancelled or been answered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Adapters;
using NordeRo.GlobalBooker.Fragments.BottomSheetDialogFragments;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using Fragment = AndroidX.Fragment.App.Fragment;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace NordeRo.GlobalBooker.Fragments
{
    /// <summary>
    /// A booking's status: the status text, the driver with the driver's photo, the vehicle and
    /// the booking's details, following the booking's status updates. The booking can be
    /// cancelled here, and its owner's options (split the fare, track, tip) open here; an
    /// invitation to share the fare is answered here. The callback runs on Back, after a cancel
    /// or an answer (no rating), and once the trip is completed, asking for the trip rating when
    /// the trip can still be rated.
    /// </summary>
    public class BookingDetailsFragment : Fragment, IBackButton, IBookingDetails
    {
        /// <summary>
        /// The second argument is true only when the trip has completed and a rating should be
        /// asked for.
        /// </summary>
        private readonly Action<BookingDetailsFragment, bool> _onDone;
        /// <summary>
        /// The same list instance is handed to the adapter, so filling it sets the adapter's rows.
        /// </summary>
        private readonly List<BookingItemType> _bookingItemTypes = new List<BookingItemType>();
        private TextView _txtStatus;
        private LinearLayout _llDriverInfo;
        private ImageView _imgDriverPhoto;
        private TextView _lblDriverName;
        private TextView _lblAddressInfo;
        private View _llCancel;
        private View _btnBookingOptions;
        private ProgressBar _progressBar;
        private BookingDetailsListAdapter _bookingDetailsListAdapter;
        /// <summary>
        /// Set before the request so the photo is fetched at most once per fragment, even when that
        /// fetch fails.
        /// </summary>
        private bool _driverPhotoRequested;
        /// <summary>
        /// Checked by UpdateUI before its completion callback, and set by every path that closes
        /// the screen except Back.
        /// </summary>
        private bool _done;
        /// <summary>
        /// Keeps the invitation question from being asked again on each resume.
        /// </summary>
        private bool _invitationAsked;

        public Booking Booking { get; }

        /// <param name="isNew">True when the status screen shows the booking, false when it is
        /// opened from the home screen or the bookings list (a trip completed before then stays shown until Back).</param>
        public BookingDetailsFragment(Booking booking, bool isNew, Action<BookingDetailsFragment, bool> onDone)
        {
            Booking = booking;
            _onDone = onDone;
            // For example, a booking opened from the bookings list that is already Completed
            // starts with _done true, so UpdateUI does not fire the callback. A new booking that
            // is already Completed fires it during OnCreateView.
            _done = !isNew && booking.Status == DispatchStatus.Completed;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.BookingDetailsFragment, null);

            Toolbar toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar?.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));
            ((AppCompatActivity)Activity).SetSupportActionBar(toolbar);
            ((AppCompatActivity)Activity).SupportActionBar?.SetDisplayHomeAsUpEnabled(true);
            // The up button behaves like Back, invoking the callback without a rating.
            if (toolbar != null)
                toolbar.NavigationClick += (sender, args) => { OnBackButtonClick(); };

            _txtStatus = view.FindViewById<TextView>(Resource.Id.txtStatus);
            _llDriverInfo = view.FindViewById<LinearLayout>(Resource.Id.llDriverInfo);
            _imgDriverPhoto = view.FindViewById<ImageView>(Resource.Id.imgDriverPhoto);
            _lblDriverName = view.FindViewById<TextView>(Resource.Id.lblDriverName);
            _lblAddressInfo = view.FindViewById<TextView>(Resource.Id.lblAddressInfo);
            _progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressBar);

            _llCancel = view.FindViewById<View>(Resource.Id.llCancel);
            // The bottom sheet is given CancelBooking to run once the user confirms.
            _llCancel.Click += (sender, args) =>
                new CancelBookingBottomSheetDialogFragment(CancelBooking).Show(ParentFragmentManager, "Cancel Booking Dialog");
            _btnBookingOptions = view.FindViewById<View>(Resource.Id.btnBookingOptions);
            _btnBookingOptions.Click += (sender, args) => ShowBookingOptions();

            // The adapter reads row text through this fragment as IBookingDetails; no row click
            // action is given.
            _bookingDetailsListAdapter = new BookingDetailsListAdapter(_bookingItemTypes, () => this, null);
            RecyclerView rvBookingDetails = view.FindViewById<RecyclerView>(Resource.Id.rvBookingDetails);
            rvBookingDetails.SetLayoutManager(new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false));
            rvBookingDetails.SetAdapter(_bookingDetailsListAdapter);

            // The rows are chosen once: each row keeps the holder made for its position.
            UpdateBookingItemTypes();
            // Must follow UpdateBookingItemTypes so that the first refresh already has the rows.
            UpdateUI();

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Subscribed only between OnResume and OnPause; the UpdateUI call that follows catches
            // any change made while paused.
            Booking.OnStatusUpdate += OnStatusUpdate;
            UpdateUI();
            // Only an invited customer, not the owner, is asked, and only once per fragment.
            if (Booking.Status == DispatchStatus.Invitation && !IsOwner && !_invitationAsked)
            {
                _invitationAsked = true;
                AnswerInvitation();
            }
        }

        /// <summary>
        /// Either the booking's own flag or the flag in its latest status makes the customer the
        /// owner.
        /// </summary>
        private bool IsOwner => Booking.BookingOwner || Booking.BookingStatus?.BookingOwner == true;

        public override void OnPause()
        {
            Booking.OnStatusUpdate -= OnStatusUpdate;
            base.OnPause();
        }

        private void OnStatusUpdate(object sender, Booking booking)
        {
            // Status updates may arrive on any thread, so the redraw is moved to the UI thread.
            Activity?.RunOnUiThread(UpdateUI);
        }

        private void UpdateUI()
        {
            // Before OnCreateView has found the views there is nothing to draw.
            if (_txtStatus == null)
                return;

            _txtStatus.Text = Booking.DisplayStatusText;
            // The destination is added on a second line only when its location is valid, for
            // example "pickup\ndestination"; otherwise only the pickup address is shown.
            _lblAddressInfo.Text = Booking.Pickup?.Address?.HomeScreenAddress +
                                   (Booking.Destination?.Address?.GEOLocation?.IsValidLocation() == true ? "\n" + Booking.Destination.Address.HomeScreenAddress : string.Empty);
            _llCancel.Visibility = Booking.CanCancel ? ViewStates.Visible : ViewStates.Gone;
            // Options are offered only to the owner, and only while the booking is active.
            _btnBookingOptions.Visibility = IsOwner && Booking.IsActive ? ViewStates.Visible : ViewStates.Gone;

            Driver driver = Booking.BookingStatus?.Driver;
            _llDriverInfo.Visibility = Booking.CanShowDriverInfo ? ViewStates.Visible : ViewStates.Gone;
            // Falls back to the taxi licence number when the driver has no name.
            _lblDriverName.Text = !string.IsNullOrWhiteSpace(driver?.DriverName) ? driver.DriverName : driver?.DriverTaxiLicenceNumber;
            // The stored bytes are decoded on every redraw; a null driver or null photo fails the
            // length check and hides the image.
            if (Booking.CanShowDriverPhoto && driver?.DriverPhoto?.Length > 0)
            {
                _imgDriverPhoto.Visibility = ViewStates.Visible;
                _imgDriverPhoto.SetImageBitmap(BitmapFactory.DecodeByteArray(driver.DriverPhoto, 0, driver.DriverPhoto.Length));
            }
            else
            {
                _imgDriverPhoto.Visibility = ViewStates.Gone;
                // Downloaded at most once; the result is stored on the driver, and the next
                // UpdateUI shows it.
                if (Booking.CanShowDriverPhoto && Booking.CanDownloadDriverPhoto && !_driverPhotoRequested)
                    RetrieveDriverPhoto(driver);
            }

            // Only the row text is refreshed; the set of rows stays as chosen in OnCreateView.
            _bookingDetailsListAdapter?.NotifyDataSetChanged();

            // A trip that completes closes the details once, asking for a rating while none was given.
            if (Booking.Status == DispatchStatus.Completed && !_done)
            {
                _done = true;
                // No rating is asked for when the trip cannot be rated or a rating was already
                // submitted.
                _onDone?.Invoke(this, Booking.CanRateTrip && !Booking.DriverRatingSubmitted);
            }
        }

        private void RetrieveDriverPhoto(Driver driver)
        {
            _driverPhotoRequested = true;
            // A failed or empty result is ignored, and because the flag stays set, no retry is
            // made.
            GlobalBookerModel.Instance.GetDriverPhoto(Booking.Identifier, driver, (isSuccess, photo) =>
            {
                if (!isSuccess || photo == null)
                    return;
                // Stored on the driver object passed in, which is the status's driver at the time
                // of the request.
                driver.DriverPhoto = photo;
                Activity?.RunOnUiThread(UpdateUI);
            });
        }

        /// <summary>
        /// Rows appear in the order added. For example, an active booking with an ETA of 4, a
        /// booking reference, no vehicle yet, no requested time and nothing else gives Eta,
        /// BookingNumber, PaymentType, CarType.
        /// </summary>
        private void UpdateBookingItemTypes()
        {
            _bookingItemTypes.Clear();
            if (Booking.VehicleETAInMinutes > 0 && Booking.IsActive)
                _bookingItemTypes.Add(BookingItemType.Eta);
            if (Booking.RequestedDateUTC != null && Booking.Pickup?.Address?.GEOLocation != null)
                _bookingItemTypes.Add(BookingItemType.PickupTime);
            if (!string.IsNullOrWhiteSpace(Booking.Identifier?.UserBookingReference))
                _bookingItemTypes.Add(BookingItemType.BookingNumber);
            // The payment row is always present, and exactly one of the car rows follows it.
            _bookingItemTypes.Add(BookingItemType.PaymentType);
            // The vehicle once one is known, else the car type asked for.
            _bookingItemTypes.Add(!string.IsNullOrWhiteSpace(Booking.VehicleDescription) || !string.IsNullOrWhiteSpace(Booking.BookingStatus?.Vehicle?.Description)
                ? BookingItemType.CarNumber
                : BookingItemType.CarType);
            if (Booking.Tip?.Amount > 0)
                _bookingItemTypes.Add(BookingItemType.Tip);
            if (Booking.Price?.Type == BookingPriceType.Quote && Booking.Price?.Amount > 0)
                _bookingItemTypes.Add(BookingItemType.Quote);
            if (!string.IsNullOrWhiteSpace(Booking.Pickup?.Remark?.Name))
                _bookingItemTypes.Add(BookingItemType.Remarks);
            if (Booking.IsPreferredDriver)
                _bookingItemTypes.Add(BookingItemType.PreferredDriver);
            if (!string.IsNullOrWhiteSpace(Booking.PromoCode))
                _bookingItemTypes.Add(BookingItemType.Promocode);
        }

        /// <summary>
        /// On success _done is set before the callback, so a later status update cannot fire it
        /// again; on failure the screen stays open and the server's message is shown.
        /// </summary>
        private void CancelBooking()
        {
            _progressBar.Visibility = ViewStates.Visible;
            GlobalBookerModel.Instance.CancelBooking(Booking.Identifier, (isSuccess, errorMessage) =>
            {
                Activity?.RunOnUiThread(() =>
                {
                    _progressBar.Visibility = ViewStates.Gone;
                    if (isSuccess)
                    {
                        _done = true;
                        _onDone?.Invoke(this, false);
                    }
                    else
                        new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.cancel_booking), errorMessage).Show(ParentFragmentManager, "Cancel Booking Failed Dialog");
                });
            });
        }

        /// <summary>The owner's options: split the fare, share the trip with tracking contacts (when
        /// enabled) and add or raise the tip of a card booking.</summary>
        private void ShowBookingOptions()
        {
            var model = GlobalBookerModel.Instance;
            // The settings of the booking's fleet, matched by ordinal identifier; null when no
            // fleet matches.
            var fleetSettings = model.HomeServiceDetails?.FleetSettings?.FirstOrDefault(fs => string.CompareOrdinal(fs.Identifier, Booking.Fleet?.Identifier) == 0);
            // A tip is offered only for card payments, in a fleet with tips enabled, when the home
            // service lists at least one tip.
            bool canTip = Booking.PaymentMethod == BookingPaymentMethod.Card && fleetSettings?.TipsEnabled == true && model.HomeServiceDetails?.Tips?.Count > 0;
            // Tracking and tipping are passed as null when they are not available; splitting the
            // fare is always passed.
            new BookingOptionsDialogFragment(SplitFare, model.AppConfiguration?.TrackLorlaZaEnabled == true ? TrackBooking : (Action)null,
                canTip ? UpdateTip : (Action)null, Booking.CurrencySymbol, Booking.Tip).Show(ParentFragmentManager, "Booking Options Dialog");
        }

        /// <summary>
        /// False when no activity is attached, because a null result is not equal to Granted.
        /// </summary>
        private bool ContactsPermitted => Activity?.CheckSelfPermission(Android.Manifest.Permission.ReadContacts) == Permission.Granted;

        /// <summary>Invites friends to share the fare; the server sends each an invitation.</summary>
        private void SplitFare()
        {
            // The split payments from the latest status are preferred over the booking's own list.
            var splitPayments = Booking.BookingStatus?.SplitPayments ?? Booking.SplitPaymentsList;
            FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, new SplitPaymentsFragment(splitPayments, Booking.IsActive, true, Booking.CurrencySymbol, ContactsPermitted, (numbers, fragment) =>
                GlobalBookerModel.Instance.RequestSplitPayment(Booking.Identifier, numbers.Where(number => !string.IsNullOrWhiteSpace(number)).ToList(), () => Activity?.RunOnUiThread(() =>
                {
                    FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, fragment, true, true);
                    new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.split_payments), Resources.GetString(Resource.String.invitations_sent)).Show(ParentFragmentManager, "Invitations Sent Dialog");
                }))));
        }

        /// <summary>Shares the trip's progress with more tracking contacts.</summary>
        private void TrackBooking()
        {
            // The contacts fragment is opened over the frame container with the booking's current
            // tracking contacts.
            FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, new TrackingDetailsFragment(Booking.TrackingContacts, true, ContactsPermitted, (numbers, fragment) =>
                GlobalBookerModel.Instance.AddTrackLorlaZaNumbersForBooking(numbers, Booking, errorMessage => Activity?.RunOnUiThread(() =>
                {
                    // On an error the contacts fragment stays open so the numbers can be changed.
                    if (!string.IsNullOrWhiteSpace(errorMessage))
                    {
                        new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.track_lorlaza), errorMessage).Show(ParentFragmentManager, "Track Booking Failed Dialog");
                        return;
                    }
                    FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, fragment, true, true);
                    // Refreshed so the tracking-contact count row shows the new number.
                    _bookingDetailsListAdapter.NotifyDataSetChanged();
                }))));
        }

        /// <summary>Adds or raises the tip of the booking (a live booking's tip can only go up).</summary>
        private void UpdateTip()
        {
            // The dialog works on a clone of the current tip; the chosen tip is sent with the
            // booking's other settings unchanged.
            new TipSelectionDialogFragment(Booking.Tip?.Clone() as TipInfo, true, tip =>
                GlobalBookerModel.Instance.UpdateBooking(Booking, tip, null, Booking.IsPreferredService, null, null, (isSuccess, message) => Activity?.RunOnUiThread(() =>
                {
                    // The model's message is shown whether or not the update succeeded.
                    _bookingDetailsListAdapter.NotifyDataSetChanged();
                    new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.tip), message).Show(ParentFragmentManager, "Tip Update Dialog");
                }))).Show(ParentFragmentManager, "Select Tip");
        }

        /// <summary>Asks whether to share the fare of the booking the customer was invited to: the
        /// answer goes to the server (accepting adds the booking to the customer's), then the details close.</summary>
        private void AnswerInvitation()
        {
            // The token of the split-payment entry whose user is the current customer; null when
            // the customer has no entry.
            string token = Booking.SplitPaymentsList.FirstOrDefault(split => split.UserID == GlobalBookerModel.Instance.Customer?.CustomerID)?.Token;
            void Answer(SplitPaymentRequestStatusType answer)
            {
                _progressBar.Visibility = ViewStates.Visible;
                GlobalBookerModel.Instance.SubmitSplitPaymentBookingDecisionResponse(Booking, token, answer, (isSuccess, message, booking) => Activity?.RunOnUiThread(() =>
                {
                    _progressBar.Visibility = ViewStates.Gone;
                    // Sets _done so that a completion arriving later does not invoke the callback
                    // a second time.
                    Action close = () => { _done = true; _onDone?.Invoke(this, false); };
                    // With no message the details close at once; with a message they close after
                    // the alert only when the answer succeeded, and stay open on failure.
                    if (string.IsNullOrWhiteSpace(message))
                        close();
                    else
                        new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.split_payments), message, isSuccess ? close : null).Show(ParentFragmentManager, "Split Payment Answer Dialog");
                }));
            }
            new LORRIRIAAlertDialogWithTwoButtons(Resources.GetString(Resource.String.split_payments), Resources.GetString(Resource.String.split_payment_invitation),
                Resources.GetString(Resource.String.accept), Resources.GetString(Resource.String.decline),
                () => Answer(SplitPaymentRequestStatusType.Accepted), () => Answer(SplitPaymentRequestStatusType.Rejected)).Show(ParentFragmentManager, "Split Payment Invitation Dialog");
        }

        public void OnBackButtonClick()
        {
            // Closes without a rating, whatever the booking's state.
            _onDone?.Invoke(this, false);
        }

        #region IBookingDetails

        /// <summary>
        /// Always true for this screen.
        /// </summary>
        public bool HideDetailsViewVisible => true;

        public SpannableString EtaDescription
        {
            get
            {
                // Whole minutes, at least 1, with the number shown larger: "ETA 5MINS".
                int eta = Math.Max(1, (int)(Booking.VehicleETAInMinutes ?? 1));
                string description = $"{Resources.GetString(Resource.String.eta)} {eta}{Resources.GetString(eta > 1 ? Resource.String.mins : Resource.String.min)}".ToUpper();
                // The first occurrence of the number in the text; with an ETA of 12, both digits
                // are enlarged.
                int start = description.IndexOf($"{eta}", StringComparison.Ordinal);
                var spannable = new SpannableString(description);
                spannable.SetSpan(new RelativeSizeSpan(1.5f), start, start + $"{eta}".Length, SpanTypes.ExclusiveExclusive);
                return spannable;
            }
        }

        public string PickupTimeDescription => Booking.BookingDetailTimeDescription?.ToUpper();

        /// <summary>
        /// The reference prefixed with "#", or "#" alone when there is none.
        /// </summary>
        public string BookingNumberDescription => "#" + Booking.Identifier?.UserBookingReference;

        public string BookingSplitPaymentDescription => string.Empty;

        /// <summary>
        /// The number of tracking contacts, as text.
        /// </summary>
        public string ParentTrackerDescription => Booking.TrackingContacts.Count.ToString();

        public string PaymentDescription
        {
            get
            {
                switch (Booking.PaymentMethod)
                {
                    case BookingPaymentMethod.Account:
                        return Resources.GetString(Resource.String.account);
                    case BookingPaymentMethod.Card:
                        // For example, "Card - " followed by the card's name; just the card label
                        // when the card has no name.
                        return Resources.GetString(Resource.String.card) + (string.IsNullOrWhiteSpace(Booking.Card?.CardName) ? string.Empty : " - " + Booking.Card.CardName);
                    case BookingPaymentMethod.Other:
                        return Resources.GetString(Resource.String.other);
                    default:
                        // Cash and any other payment method show the cash label.
                        return Resources.GetString(Resource.String.cash);
                }
            }
        }

        public string CarTypeDescription
        {
            get
            {
                // The status's vehicle is preferred, then the booking's vehicle, then the car type
                // that was asked for.
                if (!string.IsNullOrWhiteSpace(Booking.BookingStatus?.Vehicle?.Description))
                    return Booking.BookingStatus.Vehicle.Description;
                if (!string.IsNullOrWhiteSpace(Booking.VehicleDescription))
                    return Booking.VehicleDescription;
                // A car type with identifier "0" or a blank name shows "any".
                return Booking.CarType?.Identifier == "0" || string.IsNullOrWhiteSpace(Booking.CarType?.Name) ? Resources.GetString(Resource.String.any) : Booking.CarType.Name;
            }
        }

        public string TipDescription => Booking.Tip?.Amount > 0 ? Booking.Tip.Name : Resources.GetString(Resource.String.none);

        public string RemarksDescription => string.IsNullOrWhiteSpace(Booking.Pickup?.Remark?.Name) ? Resources.GetString(Resource.String.none) : Booking.Pickup.Remark.Name;

        public string BidDescription => Resources.GetString(Resource.String.none);

        /// <summary>
        /// The amount is truncated to whole units, so a quote of 23.9 shows as the currency symbol
        /// followed by 23.
        /// </summary>
        public string QuoteDescription => Booking.Price?.Type == BookingPriceType.Quote && Booking.Price?.Amount > 0
            ? $"{Booking.CurrencySymbol}{(int)Booking.Price.Amount}" : Resources.GetString(Resource.String.none);

        /// <summary>
        /// Shows the using or not-using label, from the booking's preferred-service flag.
        /// </summary>
        public string PreferredServiceDescription => Resources.GetString(Booking.IsPreferredService ? Resource.String.@using : Resource.String.not_using);

        public string PreferredDriverDescription => Booking.PreferredDriverNumber ?? string.Empty;

        public string PromoCodeDescription => Booking.PromoCode ?? string.Empty;

        #endregion
    }
}
