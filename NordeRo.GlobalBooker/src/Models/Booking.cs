using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using NordeRo.GlobalBooker.Utils;
using Newtonsoft.Json;
using Realms;
using Realms.Weaving;

namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// Woven links the class to the nested RealmHelper, which builds new instances and copies field
    /// values into Realm.
    /// </summary>
    [Preserve(true, false)]
    [Woven(typeof(RealmHelper))]
    public class Booking : RealmObject, ICloneable, IEquatable<Booking>
    {
        /// <summary>
        /// Raised only from StatusUpdated, with a null sender and this booking as the event
        /// argument.
        /// </summary>
        public event EventHandler<Booking> OnStatusUpdate;

        /// <summary>
        /// Cache filled from the pickup location on the first read of HistoryTitle or
        /// BookingDetailTimeDescription. Nothing else assigns it, so later changes to Pickup do not
        /// change it.
        /// </summary>
        private global::System.TimeZoneInfo _timeZone;

        [Preserve]
        public Booking()
        {
            ExtraStops = new List<BookingLocation>();
            BookingStatus = new BookingStatus();
        }

        [Ignored] public NameIdentifierPair Fleet { get; set; }

        [Ignored] public NameIdentifierPair CarType { get; set; }

        [Ignored] public DateTime? RequestedDateUTC { get; set; }

        [Ignored] public DateTime? RequestedDateLocal { get; set; }

        /// <summary>
        /// This TimeZone-typed member is copied by Clone and Update; it is separate from the cached
        /// _timeZone used to build display strings.
        /// </summary>
        [Ignored] public TimeZone TimeZoneInfo { get; set; }

        [Ignored] public BookingLocation Pickup { get; set; }

        [Ignored] public BookingLocation Destination { get; set; }

        /// <summary>
        /// The list itself is never replaced, only its contents; Update clears it and then refills
        /// it.
        /// </summary>
        [Ignored] public List<BookingLocation> ExtraStops { get; }
        [Ignored] public BookingPaymentMethod PaymentMethod { get; set; }

        [Ignored] public BookingAccount Account { get; set; }

        [Ignored] public AlternateAccount AlternateAccount { get; set; }

        [Ignored] public CreditCardRegistration Card { get; set; }

        [Ignored] public TipInfo Tip { get; set; }

        [Ignored] public bool IsPreferredService { get; set; }

        [Ignored] public string CurrencySymbol { get; set; }

        [Ignored] public string CurrencyCode { get; set; }

        [Ignored] public bool IsPreferredDriver { get; set; }

        [Ignored] public string RouteStaticMapUrl { get; set; }

        [Ignored] public bool CashOnlyEnabled { get; set; }

        /// <summary>Bookings a split booking was divided into; no reply of this app fills them.</summary>
        [Ignored, JsonIgnore] public IList<Booking> ChildBookings { get; set; }

        [Ignored] public BookingOptions Options { get; set; }

        [Ignored] public string CallOnApproachNumber { get; set; }

        [Ignored] public string PromoCode { get; set; }

        [Ignored] public BookingPrice Price { get; set; }

        [Ignored] public Driver Driver { get; set; }

        [Ignored] public string PreferredDriverNumber { get; set; }

        [Ignored] public string FixedPriceQuoteReference { get; set; }

        [Ignored] public bool FixedPriceEnabled { get; set; }

        [Ignored] public BookingIdentifier ReturnTripBookingIdentifier { get; set; }

        [Ignored] public BookingIdentifier OriginalTripBookingIdentifier { get; set; }

        /// <summary>
        /// Stored in JSON under the name PaymentMethod_CoPayment. It is a nullable value, so Clone
        /// and Update copy it directly, as they do PaymentMethod.
        /// </summary>
        [Ignored] [JsonProperty("PaymentMethod_CoPayment")]
        public BookingPaymentMethod? CoPaymentMethod { get; set; }

        private BookingIdentifier _identifier;

        /// <summary>
        /// Identifier is a plain property with no Realm accessor; only its string form reaches
        /// Realm, through BkIdentifier.
        /// </summary>
        public BookingIdentifier Identifier
        {
            get => _identifier;
            // The setter seeds BkIdentifier only while it is blank, so the first identifier fixes
            // the stored key. Example: with BkIdentifier empty, setting an identifier whose
            // Identifier is "A" stores "A"; a later identifier "B" leaves BkIdentifier at "A".
            set
            {
                _identifier = value;
                if (string.IsNullOrWhiteSpace(BkIdentifier))
                    BkIdentifier = _identifier?.Identifier?.Clone() as string;
            }
        }

        [Ignored] public int TimeOffsetMinutes { get; set; }

        private string rCCISecurityCode;

        /// <summary>
        /// This is the pattern shared by every woven property: when managed, reads and writes go to
        /// the Realm column of the same name; when unmanaged, they go to the field and the setter
        /// raises PropertyChanged itself.
        /// </summary>
        [Preserve, WovenProperty()]
        public string RCCISecurityCode
        {
            get =>
                IsManaged ? GetStringValue(nameof(RCCISecurityCode)) : rCCISecurityCode;

            set
            {
                if (!IsManaged)
                {
                    rCCISecurityCode = value;
                    RaisePropertyChanged(nameof(RCCISecurityCode));
                }
                else
                {
                    SetStringValue(nameof(RCCISecurityCode), value);
                }
            }
        }

        private int statusInt;

        /// <summary>
        /// Persisted integer form of Status. JsonIgnore leaves it out of JSON, which carries Status
        /// instead.
        /// </summary>
        [JsonIgnore, Preserve, WovenProperty()]
        public int StatusInt
        {
            get =>
                IsManaged ? (int) GetRealmIntegerValue<int>(nameof(StatusInt)) : statusInt;

            set
            {
                if (!IsManaged)
                {
                    statusInt = value;
                    RaisePropertyChanged(nameof(StatusInt));
                }
                else
                {
                    SetRealmIntegerValue<int>(nameof(StatusInt), value);
                }
            }
        }

        [Ignored]
        public DispatchStatus Status
        {
            // BookingStatus wins unless it is missing or reports NotSet; otherwise the persisted
            // StatusInt is cast back, as for a booking read from Realm.
            get
            {
                if (BookingStatus != null && BookingStatus?.Status != DispatchStatus.NotSet)
                    return BookingStatus.Status;

                return (DispatchStatus) StatusInt;
            }
            set
            {
                // Written first, so the persisted value changes even when BookingStatus is null.
                StatusInt = (int) value;

                if (BookingStatus != null)
                {
                    BookingStatus.Status = value;

                    // This snapshots BookingStatus.DisplayStatus at the moment of setting. The
                    // DisplayStatus property repeats the same test against the current time on
                    // every read.
                    var now = DateTime.UtcNow;
                    
                    if (value == DispatchStatus.Dispatched || value == DispatchStatus.Pending || value == DispatchStatus.Invitation)
                    {
                        // With ConsiderAsFutureBookingSeconds at 3600, a pickup 7200 s ahead
                        // becomes Future, while one 1800 s ahead keeps the given value. A null
                        // RequestedDateUTC makes both lifted comparisons false, so the given value
                        // is kept.
                        if (RequestedDateUTC > now && (RequestedDateUTC.Value - now).TotalSeconds >
                            GlobalBookerModel.Instance.RemoteSettings.ConsiderAsFutureBookingSeconds)
                            BookingStatus.DisplayStatus = DispatchStatus.Future;
                        else if (RequestedDateUTC < now && (now - RequestedDateUTC.Value).TotalSeconds >
                                 GlobalBookerModel.Instance.RemoteSettings.ConsiderAsPastBookingSeconds)
                            BookingStatus.DisplayStatus = DispatchStatus.Past;
                        else
                            BookingStatus.DisplayStatus = value;
                    }
                    else
                    {
                        BookingStatus.DisplayStatus = value;
                    }
                }
            }
        }

        [Ignored, JsonIgnore]
        public bool IsHomeBooking => GlobalBookerModel.Instance.IsHomeLocation(Pickup?.Address?.GEOLocation);

        [Ignored]
        public List<SplitPayment> SplitPaymentsList =>
            !string.IsNullOrWhiteSpace(SplitPaymentsJson)
                ? JsonConvert.DeserializeObject<SplitPayment[]>(SplitPaymentsJson)?.ToList() ?? new List<SplitPayment>()
                : new List<SplitPayment>();

        [Ignored]
        public List<SplitPayment> SplitPayments
        {
            set => SplitPaymentsJson = JsonConvert.SerializeObject(value);
        }

        private string splitPaymentsJson;

        [Preserve, WovenProperty()]
        public string SplitPaymentsJson
        {
            get =>
                IsManaged ? GetStringValue(nameof(SplitPaymentsJson)) : splitPaymentsJson;

            set
            {
                if (!IsManaged)
                {
                    splitPaymentsJson = value;
                    RaisePropertyChanged(nameof(SplitPaymentsJson));
                }
                else
                {
                    SetStringValue(nameof(SplitPaymentsJson), value);
                }
            }
        }

        /// <summary>
        /// Starts true, so a new unmanaged booking counts as owned until told otherwise.
        /// </summary>
        private bool bookingOwner = true;

        /// <summary>
        /// A booking is its customer's own unless its JSON says false: serialisation leaves out a
        /// true value, and reading JSON keeps the field's true when the value is true or missing.
        /// </summary>
        [DefaultValue(true), JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore), Preserve, WovenProperty()]
        public bool BookingOwner
        {
            get =>
                IsManaged ? GetBooleanValue(nameof(BookingOwner)) : bookingOwner;

            set
            {
                if (!IsManaged)
                {
                    bookingOwner = value;
                    RaisePropertyChanged(nameof(BookingOwner));
                }
                else
                {
                    SetBooleanValue(nameof(BookingOwner), value);
                }
            }
        }

        private bool isSplitPayment;

        [Preserve, WovenProperty()]
        public bool IsSplitPayment
        {
            get =>
                IsManaged ? GetBooleanValue(nameof(IsSplitPayment)) : isSplitPayment;

            set
            {
                if (!IsManaged)
                {
                    isSplitPayment = value;
                    RaisePropertyChanged(nameof(IsSplitPayment));
                }
                else
                {
                    SetBooleanValue(nameof(IsSplitPayment), value);
                }
            }
        }

        [JsonIgnore, Ignored]
        public DispatchStatus DisplayStatus
        {
            get
            {
                var now = DateTime.UtcNow;

                if (Status == DispatchStatus.Dispatched || Status == DispatchStatus.Pending ||
                    Status == DispatchStatus.Invitation)
                {
                    if (RequestedDateUTC > now && (RequestedDateUTC.Value - now).TotalSeconds >
                        GlobalBookerModel.Instance.RemoteSettings.ConsiderAsFutureBookingSeconds)
                        return DispatchStatus.Future;
                    return RequestedDateUTC < now && (now - RequestedDateUTC.Value).TotalSeconds >
                        GlobalBookerModel.Instance.RemoteSettings.ConsiderAsPastBookingSeconds
                        ? DispatchStatus.Past
                        : Status;
                }

                return Status;
            }
        }

        [Ignored]
        public string StatusText { get; set; }

        [Ignored][JsonIgnore]
        public string DisplayStatusText
        {
            // Priority order: an invitation not owned by this user gets the invite text, then any
            // non-blank BookingStatus.DisplayStatusText, then text chosen by DisplayStatus. Texts
            // come from Android resources, so this needs the Android application context.
            get
            {
                if (Status == DispatchStatus.Invitation && !BookingOwner)
                    return Android.App.Application.Context.GetString(Resource.String.status_booking_invite);

                if (!string.IsNullOrWhiteSpace(BookingStatus?.DisplayStatusText))
                    return BookingStatus?.DisplayStatusText;

                // Invitation has no case here. An owned invitation with no BookingStatus text
                // falls to the default status_unknown.
                switch (DisplayStatus)
                {
                    case DispatchStatus.Pending:
                        return string.IsNullOrWhiteSpace(StatusText)
                            ? Android.App.Application.Context.GetString(Resource.String.status_booked)
                            : StatusText;
                    case DispatchStatus.PickedUp:
                        return string.IsNullOrWhiteSpace(StatusText)
                            ? Android.App.Application.Context.GetString(Resource.String.status_picked_up)
                            : StatusText;
                    case DispatchStatus.Completed:
                        return string.IsNullOrWhiteSpace(StatusText)
                            ? Android.App.Application.Context.GetString(Resource.String.status_completed)
                            : StatusText;
                    case DispatchStatus.Cancelled:
                        return string.IsNullOrWhiteSpace(StatusText)
                            ? Android.App.Application.Context.GetString(Resource.String.status_cancelled)
                            : StatusText;
                    case DispatchStatus.NoPickup:
                        return string.IsNullOrWhiteSpace(StatusText)
                            ? Android.App.Application.Context.GetString(Resource.String.status_no_pickup)
                            : StatusText;
                    case DispatchStatus.Accepted:
                        return string.IsNullOrWhiteSpace(StatusText)
                            ? Android.App.Application.Context.GetString(Resource.String.status_accepted)
                            : StatusText;
                    case DispatchStatus.Dispatched:
                        return string.IsNullOrWhiteSpace(StatusText)
                            ? Android.App.Application.Context.GetString(Resource.String.status_booked)
                            : StatusText;
                    case DispatchStatus.AutoDiscard:
                        return string.IsNullOrWhiteSpace(StatusText)
                            ? Android.App.Application.Context.GetString(Resource.String.status_auto_discard)
                            : StatusText;
                    case DispatchStatus.New:
                        return string.IsNullOrWhiteSpace(StatusText)
                            ? Android.App.Application.Context.GetString(Resource.String.status_new)
                            : StatusText;
                    case DispatchStatus.Creating:
                        return Android.App.Application.Context.GetString(Resource.String.status_creating);
                    case DispatchStatus.Cancelling:
                        return Android.App.Application.Context.GetString(Resource.String.status_cancelling);
                    // Future shares the status_booked text with Pending and Dispatched.
                    case DispatchStatus.Future:
                        return Android.App.Application.Context.GetString(Resource.String.status_booked);
                    case DispatchStatus.Past:
                        return Android.App.Application.Context.GetString(Resource.String.status_past);
                    default:
                        return Android.App.Application.Context.GetString(Resource.String.status_unknown);
                }
            }
        }

        [Ignored] public DateTime? CreatedDateUTC { get; set; }

        [Ignored]
        public string VehicleDescription { get; set; }

        [Ignored]
        public string VehicleRegistration { get; set; }

        [Ignored] public double? VehicleETAInMinutes { get; set; }

        private bool driverRatingSubmitted;

        /// <summary>
        /// This woven flag persists whether a driver rating was already sent for the booking.
        /// </summary>
        [Preserve, WovenProperty()]
        public bool DriverRatingSubmitted
        {
            get =>
                IsManaged ? GetBooleanValue(nameof(DriverRatingSubmitted)) : driverRatingSubmitted;

            set
            {
                if (!IsManaged)
                {
                    driverRatingSubmitted = value;
                    RaisePropertyChanged(nameof(DriverRatingSubmitted));
                }
                else
                {
                    SetBooleanValue(nameof(DriverRatingSubmitted), value);
                }
            }
        }

        [Ignored]
        public ServiceProvider System { get; set; }

        [Ignored]
        public BookingFare BookingFare { get; set; }

        [Ignored]
        public DateTime CompletedDateUTC { get; set; }

        private string frozenBooking;

        [JsonIgnore, Preserve, WovenProperty()]
        public string FrozenBooking
        {
            get => IsManaged ? GetStringValue(nameof(FrozenBooking)) : frozenBooking;

            set
            {
                if (!IsManaged)
                {
                    frozenBooking = value;
                    RaisePropertyChanged(nameof(FrozenBooking));
                }
                else
                {
                    SetStringValue(nameof(FrozenBooking), value);
                }
            }
        }

        [Ignored]
        public BookingStatus BookingStatus { get; set; }

        [Ignored, JsonIgnore]
        public bool CanRateTrip =>
            (!IsSplitPayment && BookingStatus?.IsSplitPayment != true) || BookingOwner ||
            BookingStatus?.BookingOwner == true;

        [Ignored, JsonIgnore]
        public string HistoryTitle
        {
            // Expects Pickup and Pickup.Address to be set. When a time zone is found, it also
            // expects Identifier to be set and RequestedDateUTC to have a value. It returns ""
            // when GetTimeZone gives null.
            get
            {
                if (_timeZone == null)
                    _timeZone = Utils.Utils.Instance.GetTimeZone(Pickup.Address.GEOLocation);

                return _timeZone != null
                    ? "#" + Identifier.UserBookingReference + " " + Utils.Utils.Instance.FriendlyLocalBookingDateTime(
                        _timeZone, RequestedDateUTC.Value)
                    : "";
            }
        }

        [Ignored, JsonIgnore]
        public string BookingDetailTimeDescription
        {
            // Same preconditions and caching as HistoryTitle, but it returns only the friendly
            // requested date and time, with no reference number.
            get
            {
                if (_timeZone == null)
                    _timeZone = Utils.Utils.Instance.GetTimeZone(Pickup.Address.GEOLocation);

                return _timeZone != null
                    ? Utils.Utils.Instance.FriendlyLocalRequestedDateTime(_timeZone, RequestedDateUTC.Value)
                    : "";
            }
        }

        [Ignored]
        public string Route { get; set; }

        [Ignored]
        [JsonIgnore]
        public bool IsActive
        {
            // Invitation counts as active here, even though CanCancel and CanUpdate reject it.
            get
            {
                switch (DisplayStatus)
                {
                    case DispatchStatus.Pending:
                    case DispatchStatus.PickedUp:
                    case DispatchStatus.Accepted:
                    case DispatchStatus.Dispatched:
                    case DispatchStatus.Future:
                    case DispatchStatus.Past:
                    case DispatchStatus.Invitation:
                        return true;
                    default:
                        return false;
                }
            }
        }

        [JsonIgnore]
        public bool CanCancel
        {
            get
            {
                // Only the booking's own flags are checked here, not the BookingStatus copies that
                // CanRateTrip also reads.
                if (IsSplitPayment && !BookingOwner)
                    return false;
                switch (DisplayStatus)
                {
                    case DispatchStatus.Pending:
                    case DispatchStatus.PickedUp:
                    case DispatchStatus.Accepted:
                    case DispatchStatus.Dispatched:
                    case DispatchStatus.Future:
                    case DispatchStatus.Past:
                        return true;
                    default:
                        return false;
                }
            }
        }

        [JsonIgnore]
        public bool CanUpdate
        {
            get
            {
                // This is a narrower set than CanCancel: Accepted and PickedUp bookings can be
                // cancelled but not updated.
                switch (DisplayStatus)
                {
                    case DispatchStatus.Pending:
                    case DispatchStatus.Dispatched:
                    case DispatchStatus.Future:
                    case DispatchStatus.Past:
                        return true;
                    default:
                        return false;
                }
            }
        }

        [JsonIgnore]
        public bool CanShowRoute
        {
            get
            {
                // Unlike the other flags, New qualifies here. The answer also needs
                // MapRoutingEnabled, which counts as false when AppConfiguration is null.
                switch (DisplayStatus)
                {
                    case DispatchStatus.Pending:
                    case DispatchStatus.Dispatched:
                    case DispatchStatus.New:
                    case DispatchStatus.Future:
                    case DispatchStatus.Past:
                        return GlobalBookerModel.Instance.AppConfiguration?.MapRoutingEnabled ?? false;
                    default:
                        return false;
                }
            }
        }

        [JsonIgnore]
        public bool CanShowDriverInfo
        {
            get
            {
                // Driver details are only shown for Accepted or PickedUp bookings whose
                // BookingStatus driver has a name or a licence number.
                switch (DisplayStatus)
                {
                    case DispatchStatus.PickedUp:
                    case DispatchStatus.Accepted:
                        return !string.IsNullOrWhiteSpace(BookingStatus?.Driver?.DriverName) ||
                               !string.IsNullOrWhiteSpace(BookingStatus?.Driver?.DriverTaxiLicenceNumber);
                    default:
                        return false;
                }
            }
        }

        [JsonIgnore]
        public bool CanShowDriverPhoto
        {
            get
            {
                // Needs a driver object and DisplayDriverPhoto in the app configuration; a null
                // configuration counts as false.
                switch (DisplayStatus)
                {
                    case DispatchStatus.PickedUp:
                    case DispatchStatus.Accepted:
                        return BookingStatus?.Driver != null &&
                               (GlobalBookerModel.Instance.AppConfiguration?.DisplayDriverPhoto ?? false);
                    default:
                        return false;
                }
            }
        }

        [JsonIgnore]
        public bool CanDownloadDriverPhoto
        {
            get
            {
                // Only true when the server has said a photo exists; a null driver gives false.
                switch (DisplayStatus)
                {
                    case DispatchStatus.PickedUp:
                    case DispatchStatus.Accepted:
                        return BookingStatus?.Driver?.DriverPhotoExists == true;
                    default:
                        return false;
                }
            }
        }


        [Ignored]
        public List<TrackLorlaZaData> TrackingContacts
        {
            get =>
                !string.IsNullOrWhiteSpace(TrackingContactsJson)
                    ? JsonConvert.DeserializeObject<TrackLorlaZaData[]>(TrackingContactsJson).ToList()
                    : new List<TrackLorlaZaData>();
        }

        private string trackingContactsJson;

        [Preserve, WovenProperty()]
        public string TrackingContactsJson
        {
            get =>
                IsManaged ? GetStringValue(nameof(TrackingContactsJson)) : trackingContactsJson;

            set
            {
                if (!IsManaged)
                {
                    trackingContactsJson = value;
                    RaisePropertyChanged(nameof(TrackingContactsJson));
                }
                else
                {
                    SetStringValue(nameof(TrackingContactsJson), value);
                }
            }
        }

        private string bkIdentifier;

        /// <summary>
        /// The persisted string form of the identifier. It is kept out of JSON and seeded by the
        /// Identifier setter when blank.
        /// </summary>
        [JsonIgnore, Preserve, WovenProperty()]
        public string BkIdentifier
        {
            get =>
                IsManaged ? GetStringValue(nameof(BkIdentifier)) : bkIdentifier;

            set
            {
                if (!IsManaged)
                {
                    bkIdentifier = value;
                    RaisePropertyChanged(nameof(BkIdentifier));
                }
                else
                {
                    SetStringValue(nameof(BkIdentifier), value);
                }
            }
        }

        public bool Equals(Booking other)
        {
            // Equality is delegated to BookingIdentifier.Equals, so both this booking and other
            // need a non-null Identifier.
            return Identifier.Equals(other.Identifier);
        }

        /// <summary>
        /// Returns a new unmanaged booking, so every woven property lands in its field.
        /// BkIdentifier comes before Identifier, so the Identifier setter sees a non-blank key and
        /// leaves it unless the source key was blank. RequestedDateUTC comes before Status, so the
        /// Status setter computes the clone's display status from the copied date. Only the status
        /// value passes into the clone's fresh BookingStatus; its other BookingStatus data and
        /// ChildBookings are not copied.
        /// </summary>
        public object Clone()
        {
            var booking = new Booking
            {
                BkIdentifier = BkIdentifier?.Clone() as string,
                Fleet = Fleet?.Clone() as NameIdentifierPair,
                CarType = CarType?.Clone() as NameIdentifierPair,
                RequestedDateUTC = RequestedDateUTC,
                RequestedDateLocal = RequestedDateLocal,
                TimeZoneInfo = TimeZoneInfo?.Clone() as TimeZone,
                Pickup = Pickup?.Clone() as BookingLocation,
                Destination = Destination?.Clone() as BookingLocation,
                PaymentMethod = PaymentMethod,
                Account = Account?.Clone() as BookingAccount,
                AlternateAccount = AlternateAccount?.Clone() as AlternateAccount,
                Card = Card?.Clone() as CreditCardRegistration,
                Tip = Tip?.Clone() as TipInfo,
                IsPreferredService = IsPreferredService,
                BookingOwner = BookingOwner,
                IsSplitPayment = IsSplitPayment,
                CurrencySymbol = CurrencySymbol?.Clone() as string,
                CurrencyCode = CurrencyCode?.Clone() as string,
                IsPreferredDriver = IsPreferredDriver,
                RouteStaticMapUrl = RouteStaticMapUrl?.Clone() as string,
                CashOnlyEnabled = CashOnlyEnabled,
                Options = Options?.Clone() as BookingOptions,
                CallOnApproachNumber = CallOnApproachNumber?.Clone() as string,
                PromoCode = PromoCode?.Clone() as string,
                Price = Price?.Clone() as BookingPrice,
                Driver = Driver?.Clone() as Driver,
                PreferredDriverNumber = PreferredDriverNumber?.Clone() as string,
                FixedPriceQuoteReference = FixedPriceQuoteReference?.Clone() as string,
                FixedPriceEnabled = FixedPriceEnabled,

                ReturnTripBookingIdentifier = ReturnTripBookingIdentifier?.Clone() as BookingIdentifier,
                OriginalTripBookingIdentifier = OriginalTripBookingIdentifier?.Clone() as BookingIdentifier,
                CoPaymentMethod = CoPaymentMethod,
                Identifier = Identifier?.Clone() as BookingIdentifier,
                TimeOffsetMinutes = TimeOffsetMinutes,
                RCCISecurityCode = RCCISecurityCode?.Clone() as string,
                Status = Status,
                StatusText = StatusText?.Clone() as string,
                CreatedDateUTC = CreatedDateUTC,
                VehicleDescription = VehicleDescription?.Clone() as string,
                VehicleRegistration = VehicleRegistration?.Clone() as string,
                VehicleETAInMinutes = VehicleETAInMinutes,
                DriverRatingSubmitted = DriverRatingSubmitted,
                System = System?.Clone() as ServiceProvider,
                BookingFare = BookingFare?.Clone() as BookingFare,
                CompletedDateUTC = CompletedDateUTC,
                Route = Route,
                FrozenBooking = FrozenBooking?.Clone() as string,
                SplitPaymentsJson = SplitPaymentsJson?.Clone() as string,
                TrackingContactsJson = TrackingContactsJson?.Clone() as string
            };

            // ExtraStops is get-only, so the stops are added after construction; a null stop stays
            // null.
            foreach (var b in ExtraStops)
                booking.ExtraStops.Add(b?.Clone() as BookingLocation);

            return booking;
        }

        public void StatusUpdated()
        {
            // Has no effect when nothing is subscribed.
            OnStatusUpdate?.Invoke(null, this);
        }

        /// <summary>
        /// Overwrites this booking's members with copies from booking; null input does nothing. On
        /// a managed booking, the woven setters write to Realm, which needs an open write
        /// transaction. Unlike Clone, it leaves BookingOwner, IsSplitPayment, FrozenBooking,
        /// SplitPaymentsJson and TrackingContactsJson unchanged, and it keeps the existing
        /// BookingStatus object.
        /// </summary>
        public void Update(Booking booking)
        {
            if (booking == null)
                return;

            BkIdentifier = booking.BkIdentifier?.Clone() as string;
            Fleet = booking.Fleet?.Clone() as NameIdentifierPair;
            CarType = booking.CarType?.Clone() as NameIdentifierPair;
            RequestedDateUTC = booking.RequestedDateUTC;
            RequestedDateLocal = booking.RequestedDateLocal;
            TimeZoneInfo = booking.TimeZoneInfo?.Clone() as TimeZone;
            Pickup = booking.Pickup?.Clone() as BookingLocation;
            Destination = booking.Destination?.Clone() as BookingLocation;

            // Cleared before refilling, so stops from the previous state do not remain.
            ExtraStops?.Clear();

            foreach (var extraStop in booking.ExtraStops)
                ExtraStops?.Add(extraStop?.Clone() as BookingLocation);

            PaymentMethod = booking.PaymentMethod;
            Account = booking.Account?.Clone() as BookingAccount;
            AlternateAccount = booking.AlternateAccount?.Clone() as AlternateAccount;
            Card = booking.Card?.Clone() as CreditCardRegistration;
            Tip = booking.Tip?.Clone() as TipInfo;
            IsPreferredService = booking.IsPreferredService;
            CurrencySymbol = booking.CurrencySymbol?.Clone() as string;
            CurrencyCode = booking.CurrencyCode?.Clone() as string;
            IsPreferredDriver = booking.IsPreferredDriver;
            RouteStaticMapUrl = booking.RouteStaticMapUrl?.Clone() as string;
            CashOnlyEnabled = booking.CashOnlyEnabled;
            Options = booking.Options?.Clone() as BookingOptions;
            CallOnApproachNumber = booking.CallOnApproachNumber?.Clone() as string;
            PromoCode = booking.PromoCode?.Clone() as string;
            Price = booking.Price?.Clone() as BookingPrice;
            Driver = booking.Driver?.Clone() as Driver;
            PreferredDriverNumber = booking.PreferredDriverNumber?.Clone() as string;
            FixedPriceQuoteReference = booking.FixedPriceQuoteReference?.Clone() as string;
            FixedPriceEnabled = booking.FixedPriceEnabled;
            ReturnTripBookingIdentifier = booking.ReturnTripBookingIdentifier?.Clone() as BookingIdentifier;
            OriginalTripBookingIdentifier = booking.OriginalTripBookingIdentifier?.Clone() as BookingIdentifier;
            CoPaymentMethod = booking.CoPaymentMethod;
            Identifier = booking.Identifier?.Clone() as BookingIdentifier;
            TimeOffsetMinutes = booking.TimeOffsetMinutes;
            RCCISecurityCode = booking.RCCISecurityCode?.Clone() as string;
            // Comes after RequestedDateUTC, so the Status setter compares the new date when it
            // sets BookingStatus.DisplayStatus.
            Status = booking.Status;
            StatusText = booking.StatusText?.Clone() as string;
            CreatedDateUTC = booking.CreatedDateUTC;
            VehicleDescription = booking.VehicleDescription?.Clone() as string;
            VehicleRegistration = booking.VehicleRegistration?.Clone() as string;
            VehicleETAInMinutes = booking.VehicleETAInMinutes;
            DriverRatingSubmitted = booking.DriverRatingSubmitted;
            System = booking.System?.Clone() as ServiceProvider;
            BookingFare = booking.BookingFare?.Clone() as BookingFare;
            CompletedDateUTC = booking.CompletedDateUTC;
            Route = booking.Route?.Clone() as string;
        }

        /// <summary>
        /// Realm calls this helper through the Woven attribute to build instances and to move
        /// unmanaged values into a new managed object.
        /// </summary>
        private class RealmHelper : IRealmObjectHelper
        {
            /// <summary>
            /// Going through the public constructor means objects Realm builds also have ExtraStops
            /// and BookingStatus set.
            /// </summary>
            public RealmObject CreateInstance() => new Booking();

            [Preserve]
            public void CopyToRealm(RealmObject instance, bool update, bool skipDefaults)
            {
                var typedInstance = (Booking) instance;
                if (!skipDefaults || typedInstance.bkIdentifier != null)
                {
                    typedInstance.BkIdentifier = typedInstance.bkIdentifier;
                }

                if (!skipDefaults || typedInstance.rCCISecurityCode != null)
                {
                    typedInstance.RCCISecurityCode = typedInstance.rCCISecurityCode;
                }

                // A status of 0 is not written when skipDefaults is set.
                if (!skipDefaults || typedInstance.statusInt != default)
                {
                    typedInstance.StatusInt = typedInstance.statusInt;
                }

                if (!skipDefaults || typedInstance.splitPaymentsJson != null)
                {
                    typedInstance.SplitPaymentsJson = typedInstance.splitPaymentsJson;
                }

                // Since the field starts true, a booking marked as not owned (false) is the case
                // skipped under skipDefaults.
                if (!skipDefaults || typedInstance.bookingOwner != default)
                {
                    typedInstance.BookingOwner = typedInstance.bookingOwner;
                }

                if (!skipDefaults || typedInstance.isSplitPayment != default)
                {
                    typedInstance.IsSplitPayment = typedInstance.isSplitPayment;
                }

                if (!skipDefaults || typedInstance.driverRatingSubmitted != default)
                {
                    typedInstance.DriverRatingSubmitted = typedInstance.driverRatingSubmitted;
                }

                if (!skipDefaults || typedInstance.frozenBooking != null)
                {
                    typedInstance.FrozenBooking = typedInstance.frozenBooking;
                }

                if (!skipDefaults || typedInstance.trackingContactsJson != null)
                {
                    typedInstance.TrackingContactsJson = typedInstance.trackingContactsJson;
                }
            }

            [Preserve]
            public bool TryGetPrimaryKeyValue(RealmObject instance, out object value)
            {
                // Reports that no primary key value exists for a Booking.
                value = null;
                return false;
            }
        }
    }
}
