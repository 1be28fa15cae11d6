/*
 * Central singleton model of the Android booking client, holding location, startup and remote
 * configuration, login state and persisted customer data. The private constructor opens the
 * app-data Realm, migrating older schemas, then restores local settings and other saved objects
 * from it. Location updates refresh the cached time zone. A winding-number test of the last
 * location against the host's boundary polygon decides between home and roaming providers.
 * Changing LoginState raises login or registration events, and on reaching LoggedIn it starts a
 * fixed sequence of retrievals, some of which run for the roaming side only when roaming is
 * enabled.
 */
using System;
using System.Collections.Generic;
using Android.Gms.Maps.Model;
using Android.Locations;
using Android.OS;
using Com.Google.Maps.Android;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using Firebase.Iid;
using NordeRo.GlobalBooker.Networking;
using NordeRo.GlobalBooker.Networking.Booking;
using NordeRo.GlobalBooker.Networking.Card;
using NordeRo.GlobalBooker.Networking.Customer;
using NordeRo.GlobalBooker.Networking.GeocodeService;
using NordeRo.GlobalBooker.Networking.GeocodeService.Google;
using NordeRo.GlobalBooker.Networking.GeocodeService.LORRIRIA;
using NordeRo.GlobalBooker.Networking.Host;
using NordeRo.GlobalBooker.Networking.RoutingService;
using NordeRo.GlobalBooker.Networking.RoutingService.Google;
using NordeRo.GlobalBooker.Networking.Startup;
using NordeRo.GlobalBooker.Networking.ServiceProvider;
using NordeRo.GlobalBooker.Utils;
using System.Linq;
using System.IO;
using Java.Lang;
using NordeRo;
using Realms;
using Environment = System.Environment;
using File = System.IO.File;
using Exception = System.Exception;
using Math = System.Math;
using Path = System.IO.Path;
using Debug = System.Diagnostics.Debug;
using Location = Android.Locations.Location;
using System.Diagnostics;
using System.Net.NetworkInformation;
using NordeRo.GlobalBooker.Networking.Favorites;
using NordeRo.GlobalBooker.Networking.TrackLorlaZa;
using Android.Graphics;
using Java.Util.Jar;
using NordeRo.GlobalBooker.Networking.Account;

using Xamarin.Essentials;

namespace NordeRo.GlobalBooker.Models
{
    public partial class GlobalBookerModel : IWebAPIRequest
    {


        /// <summary>
        /// Lazy&lt;T&gt; with its default thread-safe mode runs the private constructor once, on
        /// the first read of Instance, and every later read returns that same object.
        /// </summary>
        public static GlobalBookerModel Instance => Lazy.Value;
        private static readonly Lazy<GlobalBookerModel> Lazy = new Lazy<GlobalBookerModel>(() => new GlobalBookerModel());
        private readonly object _deferredRequestsLock = new object();
        private readonly object _bookingHistoryLock = new object();
        private readonly object _homeBoundariesLock = new object();
        /// <summary>
        /// Holds the last fix actually set. The LastLocation getter substitutes a configured
        /// fallback position while this is null.
        /// </summary>
        private Location _lastLocation;
        public Location LastLocation
        {
            // Never returns null: before any fix is set, it builds a new Location at
            // AppConfig.BadGPSLocation with an accuracy of 100 on each call. Callers below can
            // therefore cast LastLocation?.Latitude to double without a null check.
            get
            {
                if (_lastLocation != null) return _lastLocation;

                return new Location("LORRIRIALocationProvider") { Longitude = AppConfig.BadGPSLocation.Longitude, Latitude = AppConfig.BadGPSLocation.Latitude, Accuracy = 100 };
            }
            set
            {
                // The first non-null fix always refreshes the time zone. Later fixes refresh it
                // only after a long move. Setting null stores null and leaves the time zone
                // unchanged.
                bool forceTimeZoneUpdate = _lastLocation == null && value != null;
                if (!forceTimeZoneUpdate && value != null)
                {
                    // ComputeDistanceBetween returns meters, so a move of 12 km gives about 12000,
                    // which passes the 10000 test below, while a move of 3 km keeps the current
                    // zone.
                    double distance = SphericalUtil.ComputeDistanceBetween(
                        new LatLng(value.Latitude, value.Longitude),
                        new LatLng(_lastLocation.Latitude, _lastLocation.Longitude));

                    // forcre update when traveled distance reached 10 km
                    if (distance > 10000) forceTimeZoneUpdate = true;
                }

                // The new value is stored before the time-zone lookup, because the lookup reads
                // its coordinates from _lastLocation.
                _lastLocation = value;

                if (forceTimeZoneUpdate)
                    LastLocationTimeZone = Utils.Utils.Instance.GetTimeZone(new GEOLocation() { Latitude = _lastLocation.Latitude, Longitude = _lastLocation.Longitude });
            }
        }
        /// <summary>
        /// In this file it is written only by the LastLocation setter, so it stays null until the
        /// first non-null fix arrives.
        /// </summary>
        public TimeZoneInfo LastLocationTimeZone { get; private set; }

        public bool IsLocationAvailable { get; set; }

        public bool BookAnotherRideDialogIsAlreadyShown { get; set; }

        /// <summary>
        /// Payment method chosen during registration, recorded by UpdatedPaymentMethodAfterRegister
        /// together with the pending flag. None means no choice was made.
        /// </summary>
        private BookingPaymentMethod UpdateToNewPaymentMethod = BookingPaymentMethod.None;
        public string HostRoamingURL => HostDetails?.RoamingURL;

        public string HostHomeURL => HostDetails?.HomeURL;
        public string ServiceHomeURL { get; set; }
        public string ServiceRoamingURL { get; set; }
        public string FirebaseToken { get; set; }

        /// <summary>
        /// Null while AppConfig is unset, as are SystemGroup and the host URLs when HostDetails is
        /// unset.
        /// </summary>
        public string DefaultURL => AppConfig?.DefaultUrl;

        private readonly Handler _bookingStatusUpdateHandler;
        private readonly Java.Lang.Runnable _bookingStatusUpdateRunnable;
        private GetStatusUpdateForBookingsRequest _homeStatusUpdateForBookingsRequest;
        private GetStatusUpdateForBookingsRequest _roamingStatusUpdateForBookingsRequest;

        /// <summary>
        /// Queue shared with the rest of this partial class and guarded by _deferredRequestsLock.
        /// </summary>
        private readonly List<Networking.WebAPIRequest> _loginDeferredRequests = new List<Networking.WebAPIRequest>();

        private StartupConfig _appConfig;

        public bool GoingToSleepMode { get; set; }
        public string DeviceID { get; set; }
        public string AppVersion { get; set; }
        public string AppTag { get; set; }

        private LoginState _loginState;
        public string LoginSessionToken { get; set; }

        public string SystemGroup => AppConfig?.SystemGroup;

        private bool _inSessionError;

        private readonly Realm _appDataRealm;
        private Realm _customerRealm;

        /// <summary>
        /// Opens or creates a separate Realm file per customer, named "customer" plus the ID, in
        /// the personal documents folder, so each customer's bookings stay apart from the shared
        /// app-data file.
        /// </summary>
        private void InitializeCustomerRealm(string customerID)
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            string fileName = Path.Combine(path, "customer" + customerID);

            var config = new RealmConfiguration().ConfigWithPath(fileName);
            // Restricts this Realm's schema to the listed classes. Objects of any other type
            // cannot be stored in the customer file.
            config.ObjectClasses = new Type[] { typeof(Booking), typeof(BookingAccount), typeof(NameIdentifierPair),
                typeof(BookingHistory), typeof(TimeZone), typeof(BookingLocation), typeof(AlternateAccount), 
                typeof(BookingOptions), typeof(BookingPrice), typeof(Driver), typeof(BookingIdentifier), typeof(ServiceProvider),
                typeof(BookingFare), typeof(Address), typeof(GEOLocation), typeof(ActiveBookingPromoCodes), 
                typeof(CustomerPromoCodes), typeof(PaybackCredit), typeof(PromotionCampaign) };
            // The migration below runs only when the file on disk has a lower schema version. Its
            // steps are cumulative: a version-1 file gets both the version-2 and the version-3
            // defaults.
            config.SchemaVersion = 3;
            config.MigrationCallback = (migration, oldVersion) =>
            {
                var bookings = migration.NewRealm.All<Booking>();

                // Count() is re-evaluated on every pass and ElementAt(i) walks the query by index.
                // An empty result simply skips the loop.
                for (int i = 0; i < bookings?.Count(); i++)
                {
                    Booking booking = bookings.ElementAt(i);

                    if (oldVersion < 2)
                    {
                        booking.BookingOwner = false;

                        booking.IsSplitPayment = false;
                        booking.SplitPaymentsJson = string.Empty;
                    }

                    if (oldVersion < 3) booking.TrackingContactsJson = string.Empty;
                }
            };

            // If opening fails, only the inner exception's message is written to debug output and
            // _customerRealm keeps its previous value, which is null on first use.
            try
            {
                _customerRealm = Realm.GetInstance(config);
            }
            catch (Exception exc)
            {
                System.Diagnostics.Debug.WriteLine(exc?.InnerException?.Message);
            }
        }

        private GlobalBookerModel()
        {
            // Twelve digits for day, month, year, hour and minute taken at construction, so every
            // log event of one app run shares this name.
            LogEventName = $"{DateTime.Now:ddMMyyyyHHmm}";

            CreateNotificationChannel();

            // Goes through the LoginState setter, but LoggedOut matches the field's default, so
            // the setter sees no change and does nothing.
            LoginState = LoginState.LoggedOut;
            ResumeFromNotification = false;

            // DateTime.MinValue marks the home and roaming service details as never requested.
            HomeServiceRequestTime = DateTime.MinValue;
            RoamingServiceRequestTime = DateTime.MinValue;

            string path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            string fileName = Path.Combine(path, "appdata.realm");

            var config = new RealmConfiguration().ConfigWithPath(fileName);
            // Version 6 of the shared app-data file. The callback brings bookings and the single
            // AppConfiguration object up to date, one version step at a time.
            config.SchemaVersion = 6;
            config.MigrationCallback = (migration, oldVersion) =>
            {
                var bookings = migration.NewRealm.All<Booking>();
                var appConfigurations = migration.NewRealm.All<AppConfiguration>();

                for (int i = 0; i < bookings?.Count(); i++)
                {
                    Booking booking = bookings.ElementAt(i);

                    if (oldVersion < 2)
                    {
                        booking.BookingOwner = false;

                        booking.IsSplitPayment = false;
                        booking.SplitPaymentsJson = string.Empty;
                    }

                    if (oldVersion < 3) booking.TrackingContactsJson = string.Empty;
                }

                //Migrate the values in AppConfiguration object.
                if (appConfigurations != null && appConfigurations.Count() == 1)
                {
                    AppConfiguration appConfiguration = appConfigurations.First();
                    if (oldVersion < 2)
                    {
                        appConfiguration.SplitPayEnabled = false;
                        appConfiguration.TrackLorlaZaEnabled = false;
                    }

                    if (oldVersion < 4) appConfiguration.DataFieldsEnabled = false;

                    if (oldVersion < 5)
                    {
                        appConfiguration.AndroidMinVersion = null;
                        appConfiguration.ForcedAppUpdateMessage = string.Empty;
                        appConfiguration.NewAppUpdateMessage = string.Empty;
                        appConfiguration.PoorGPSServiceRequestMessage = string.Empty;
                    }

                    if (oldVersion < 6)
                    {
                        appConfiguration.ParentTrackerPrivacyPolicyEnabled = false;
                        appConfiguration.ParentTrackerPrivacyPolicyMessage = string.Empty;
                    }
                }
            };

            try
            {
                _appDataRealm = Realm.GetInstance(config);
                var settings = _appDataRealm.All<LocalSettings>();
                // Reuses the stored settings only when exactly one object exists. Otherwise a
                // fresh LocalSettings is created and written inside a Realm write transaction,
                // which Realm requires for Add.
                if (settings != null && settings.Count() == 1) LocalSettings = settings.First();

                if (LocalSettings == null)
                {
                    LocalSettings = new LocalSettings();
                    _appDataRealm.Write(() =>
                    {
                        _appDataRealm.Add(LocalSettings);
                    });
                }

                // Must run after _appDataRealm is open, because it queries that Realm.
                UnfreezeModelState();

                // Both are assigned inside the try, so if the Realm fails to open they stay null
                // and only the inner exception's message is logged.
                _bookingStatusUpdateHandler = new Handler();
                _bookingStatusUpdateRunnable = new Runnable(ScheduleNextUpdate);
            }
            catch (Exception exc)
            {
                System.Diagnostics.Debug.WriteLine(exc?.InnerException?.Message);
            }
        }

        /// <summary>
        /// Restores customer, taxi company, remote settings and share settings from the app-data
        /// Realm. Each is taken only when exactly one object of its type is stored, otherwise its
        /// property is left unchanged.
        /// </summary>
        private void UnfreezeModelState()
        {
            var customer = _appDataRealm.All<Customer>();
            if (customer != null && customer.Count() == 1) Customer = customer.First();

            var taxiCompany = _appDataRealm.All<TaxiCompanyDetails>();
            if (taxiCompany != null && taxiCompany.Count() == 1) TaxiCompany = taxiCompany.First();

            var defaultAppSettings = _appDataRealm.All<DefaultAppSettings>();
            if (defaultAppSettings != null && defaultAppSettings.Count() == 1) RemoteSettings = defaultAppSettings.First();

            var shareAppSettings = _appDataRealm.All<ShareAppSettings>();
            if (shareAppSettings != null && shareAppSettings.Count() == 1) ShareSettings = shareAppSettings.First();
        }

        public HostDetails HostDetails { get; private set; }
        /// <summary>
        /// Assigning a non-null value raises OnStartupConfigLoaded with that value. Assigning null
        /// clears the config silently.
        /// </summary>
        public StartupConfig AppConfig
        {
            get => _appConfig;

            set
            {
                _appConfig = value;
                if (value != null) OnStartupConfigLoaded?.Invoke(this, value);
            }
        }

        public DefaultAppSettings RemoteSettings { get; set; }

        public BookingHistory BookingHistory { get; private set; }

        /// <summary>
        /// Built once, lazily, by IsHomeLocation from HostDetails. Nothing in this file resets it,
        /// so later HostDetails boundary changes are not picked up once it is built.
        /// </summary>
        private List<GEOLocation> HomeSystemBoundaries { get; set; }

        public CustomerBookingDefaults HomeBookingDefaults { get; set; }
        public CustomerBookingDefaults RoamingBookingDefaults { get; set; }

        public ServiceProviderDetail ServiceProviderDetails { get; set; }

        public bool AccountReValidationRequired { get; private set; }

        /// <summary>
        /// Chooses the home or roaming provider list from the last location, or the fallback
        /// position, using the home boundary test. It returns null when ServiceProviderDetails is
        /// unset.
        /// </summary>
        public IList<ServiceProviderDetails> ServiceProviderDetail
        {
            get
            {
                GEOLocation geoLocation = new GEOLocation { Latitude = (double)LastLocation?.Latitude, Longitude = (double)LastLocation?.Longitude };
                return IsHomeLocation(geoLocation) ? ServiceProviderDetails?.HomeServiceProviders : ServiceProviderDetails?.RoamingServiceProviders;
            }
        }

        public RegisteredCards RegisteredCards { get; set; }

        /// <summary>
        /// Invalid or null locations are never home. With no boundary polygon available the result
        /// is false, so such locations are treated as roaming.
        /// </summary>
        public bool IsHomeLocation(GEOLocation location)
        {
            if (location == null || !location.IsValidLocation()) return false;

            // The lock keeps two threads from building the boundary list at the same time.
            lock (_homeBoundariesLock)
            {
                if (HomeSystemBoundaries == null &&
                    HostDetails?.HomeSystemBoundaries != null &&
                    HostDetails?.HomeSystemBoundaries?.Count > 0)
                {
                    HomeSystemBoundaries = new List<GEOLocation>();
                    foreach (GEOLocation boundary in HostDetails?.HomeSystemBoundaries)
                    {
                        // Only valid vertices are kept, and each is cloned so that closing the
                        // ring below does not alter HostDetails' own list.
                        if (boundary.IsValidLocation()) HomeSystemBoundaries.Add(boundary?.Clone() as GEOLocation);
                    }

                    // add last vertex to make number of vertices
                    if (HomeSystemBoundaries?.Count > 1)
                    {
                        // Closes the ring when the first and last vertices differ in either
                        // coordinate. For example, four square corners become five entries,
                        // because the winding loop only walks the edges V[i] to V[i+1].
                        if (Math.Abs(HomeSystemBoundaries[HomeSystemBoundaries.Count - 1].Latitude - HomeSystemBoundaries[0].Latitude) > 0 ||
                            Math.Abs(HomeSystemBoundaries[HomeSystemBoundaries.Count - 1].Longitude - HomeSystemBoundaries[0].Longitude) > 0)
                            HomeSystemBoundaries.Add(HomeSystemBoundaries[0]);
                    }
                    else return HomeSystemBoundaries != null && IsLocationInsidePolygon(location, HomeSystemBoundaries);
                }
            }

            // Runs outside the lock on the list built above. If no list could be built, the result
            // is false.
            return HomeSystemBoundaries != null && IsLocationInsidePolygon(location, HomeSystemBoundaries);
        }

        public bool ShowParentTrackerPrivacyPolicy()
        {
            if (TrackLorlaZaContacts != null && TrackLorlaZaContacts.Contacts != null && TrackLorlaZaContacts.Contacts.Count > 0)
                return AppConfiguration?.ParentTrackerPrivacyPolicyEnabled ?? false;

            return false;
        }

        public ServiceDetails HomeServiceDetails { get; set; }
        public ServiceDetails RoamingServiceDetails { get; set; }

        public AccountDetails AccountDetails { get; set; }

        private DateTime HomeServiceRequestTime { get; set; }
        private DateTime RoamingServiceRequestTime { get; set; }

        /// <summary>
        /// Cross-product sign with longitude as x and latitude as y. For P0 (0,0) and P1 at
        /// latitude 1, a point at longitude −1, latitude 0.5 gives 0·0.5 − (−1)·1 = 1, which is
        /// positive, so the point is left of the edge.
        /// </summary>
        private static double isLeft(GEOLocation P0, GEOLocation P1, GEOLocation P2)
        {
            return ((P1.Longitude - P0.Longitude) * (P2.Latitude - P0.Latitude) - (P2.Longitude - P0.Longitude) * (P1.Latitude - P0.Latitude));
        }

        /// <summary>
        /// Expects a closed ring whose last vertex repeats the first. Upward edges with P on their
        /// left add 1, downward edges with P on their right subtract 1. For the unit square
        /// (0,0),(1,0),(1,1),(0,1),(0,0) and P (0.5,0.5), only the edge from (1,0) to (1,1) counts,
        /// so wn is 1.
        /// </summary>
        private static int windingNumber_PnPoly(GEOLocation P, IList<GEOLocation> V)
        {
            int wn = 0;    // the  winding number counter

            // loop through all edges of the polygon
            for (int i = 0; i < V.Count - 1; i++)
            {
                // edge from V[i] to  V[i+1]
                if (V[i].Latitude <= P.Latitude)
                {          // start y <= P.y
                    if (V[i + 1].Latitude > P.Latitude)      // an upward crossing
                        if (isLeft(V[i], V[i + 1], P) > 0)  // P left of  edge
                            ++wn;            // have  a valid up intersect
                }
                else
                {                        // start y > P.y (no test needed)
                    if (V[i + 1].Latitude <= P.Latitude)     // a downward crossing
                        if (isLeft(V[i], V[i + 1], P) < 0)  // P right of  edge
                            --wn;            // have  a valid down intersect
                }
            }

            return wn;
        }

        /// <summary>
        /// A nonzero winding number means inside, so points within a self-overlapping boundary
        /// still count as inside.
        /// </summary>
        private bool IsLocationInsidePolygon(GEOLocation location, IList<GEOLocation> vertices)
        {
            return windingNumber_PnPoly(location, vertices) != 0;
        }

        private bool RayCastIntersect(GEOLocation location, GEOLocation vertA, GEOLocation vertB)
        {
            double aY = vertA.Latitude;
            double bY = vertB.Latitude;
            double aX = vertA.Longitude;
            double bX = vertB.Longitude;
            double pY = location.Latitude;
            double pX = location.Longitude;

            if ((aY > pY && bY > pY) || (aY < pY && bY < pY) ||
                (aX < pX && bX < pX))
            {
                return false; // a and b can't both be above or below pt.y, and a or b must be east of pt.x
            }

            double m = (aY - bY) / (aX - bX);
            double bee = (-aX) * m + aY;
            double x = (pY - bee) / m;

            return x > pX;
        }

        public TaxiCompanyDetails TaxiCompany { get; private set; }
        private bool UpdateDefaultPaymentMethodAfterRegister { get; set; }

        private string RegistrationDefaultTip { get; set; }

        public event EventHandler<object> OnStartupConfigLoaded;

        /// <summary>
        /// Shares the pending-update flag with UpdatedPaymentMethodAfterRegister, so either call
        /// marks the registration defaults as needing an update.
        /// </summary>
        public void UpdatedTipAfterRegister(string TipId)
        {
            UpdateDefaultPaymentMethodAfterRegister = true;
            RegistrationDefaultTip = TipId;
        }

        public void UpdatedPaymentMethodAfterRegister(BookingPaymentMethod paymentMethod)
        {
            UpdateDefaultPaymentMethodAfterRegister = true;
            UpdateToNewPaymentMethod = paymentMethod;
        }

        /// <summary>
        /// Returns the configured disclaimer when no disclaimer is stored locally, or when the
        /// stored data stamp differs from the configuration's stamp by ordinal comparison. It
        /// returns null when the stamps match.
        /// </summary>
        public string DisclaimerData
        {
            get
            {
                var disclaimer = LORRIRIAStorageManager.Instance.Get<Disclaimer>(StorageKeys.Disclaimer, false);
                return disclaimer == null ?
                    AppConfiguration?.Disclaimer :
                    string.CompareOrdinal(AppConfiguration?.DisclaimerDataStamp, disclaimer.DataStamp) != 0 ?
                     AppConfiguration?.Disclaimer : null;
            }
        }

        public IGeocodeService HomeGeocodeService
        {
            get
            {
                // Before AppConfiguration is loaded, the provider comes from the class name in the
                // startup config; any name other than the LORRIRIA service falls back to Google.
                if (AppConfiguration == null)
                {
                    // Type.GetType is only compared against the LORRIRIA type, so a name it cannot
                    // resolve, which gives null, still ends in the Google service. A new service
                    // object is created on every read.
                    Type homeGeocodeServiceClass = string.Equals(AppConfig.HomeGeocodeServiceClass, nameof(LORRIRIAGeocodeAddressService), StringComparison.OrdinalIgnoreCase) ? typeof(LORRIRIAGeocodeAddressService) : Type.GetType(AppConfig.HomeGeocodeServiceClass);
                    return homeGeocodeServiceClass == typeof(LORRIRIAGeocodeAddressService) ? new LORRIRIAGeocodeAddressService() : new GoogleGeocodeAddressService() as IGeocodeService;
                }
                // Once AppConfiguration is loaded, only an explicit Lorriria provider selects the
                // LORRIRIA service.
                return AppConfiguration.DefaultHomePlacesProvider != PlacesProvider.Lorriria ? new GoogleGeocodeAddressService() : new LORRIRIAGeocodeAddressService() as IGeocodeService;
            }
        }

        /// <summary>
        /// Roaming geocoding and routing always use new Google service instances, built on each
        /// access.
        /// </summary>
        public IGeocodeService RoamingGeocodeService => new GoogleGeocodeAddressService();

        public IRoutingService RoutingService => new GoogleRoutingService();

        public LoginState LoginState
        {
            get => _loginState;

            set
            {
                // Assigning the current state is a no-op, so the events and the login fetch
                // sequence below never repeat for the same state.
                if (_loginState != value)
                {
                    // Account details are cleared on every real state change, including the move
                    // to LoggedIn, before they are fetched again.
                    AccountDetails = null;

                    LoginState previousLoginState = _loginState;
                    _loginState = value;

                    // notify that registration is complete
                    if ((previousLoginState == LoginState.InRegistration || previousLoginState == LoginState.Signup) &&
                          _loginState == LoginState.LoggedIn)
                    {
                        OnRegistrationComplete?.Invoke(this, null);
                    }
                    else if (previousLoginState == LoginState.LoggingIn && _loginState == LoginState.LoggedIn)
                        OnLoggedIn?.Invoke(this, null);

                    switch (_loginState)
                    {
                        case LoginState.LoggedOut:
                            break;
                        case LoginState.LoggingIn:
                            break;
                        case LoginState.LoggedIn:
                        {
                            // The callback may run twice, first with a cached token and again with
                            // a fresh one, so push setup must tolerate being repeated.
                            // RemoteSettings is read inside the callback.
                            RetrievePushToken(token =>
                            {
                                PushNotificationsManager.Instance.ConfigurePushNotificationsOnBase(
                                                                token, RemoteSettings.PushNotificationEnabled);
                            });

                            Debug.WriteLine("Login Success");
                            LogMessage("Login Success", LogType.Information);

                            // Cards come from local storage first and are refreshed later in this
                            // sequence by RetrieveCards.
                            RegisteredCards = LORRIRIAStorageManager.Instance.Get<RegisteredCards>(StorageKeys.RegisteredCards, false);

                            // retrieve booking defaults
                            // retrieve home default defaults first as it includes roaming defaults attributes
                            RetrieveBookingDefaults(true);

                            if (AppConfiguration.RoamingEnabled) RetrieveBookingDefaults(false);

                            // get host details
                            GetServiceProviderDetails(true);
                            if (AppConfiguration.RoamingEnabled)
                            {
                                // The roaming provider lookup is skipped while the device is
                                // inside the home boundary. The fallback position counts as a
                                // location when no fix exists.
                                GEOLocation geoLocation = new GEOLocation { Latitude = (double)LastLocation?.Latitude, Longitude = (double)LastLocation?.Longitude };
                                if (!IsHomeLocation(geoLocation))
                                {
                                    // get roaming host details
                                    GetServiceProviderDetails(false);
                                }
                            }

                            RetrieveShareDetails();

                            // Roaming history is requested before home history, and active-booking
                            // checks start right after both requests.
                            if (AppConfiguration.RoamingEnabled) RetrieveBookingHistory(false);
                            RetrieveBookingHistory(true);
                            CheckForActiveBookingsUpdate();

                            // retrieve service areas
                            GetServiceDetails(AppConfig.HomeCityCentre, true);

                            RetrieveRemarks(true);

                            RetrieveHostConfiguration(true);
                            RetrieveFavorites(true);
                            RetrieveTrackLorlaZaContacts();
                            RetrieveCards(true);

                            if (AppConfiguration.RoamingEnabled)
                            {
                                RetrieveHostConfiguration(false);
                                RetrieveFavorites(false);
                                RetrieveCards(false);
                            }

                            // make sure that there are no account details to authenticate
                            if (!IgnoreAccountAuthenticationOnLogin) GetAccountDetails(true, null);
                            else
                            {
                                // The skip flag is one-shot: it is cleared after this login, so
                                // the next login requests authentication again.
                                GetAccountDetails(false, null);
                                IgnoreAccountAuthenticationOnLogin = false;
                            }

                            break;
                        }
                        case LoginState.LoggingOut:
                            break;
                        case LoginState.OpenAuthLoggingIn:
                            break;
                        case LoginState.InvalidUserNamePassword:
                            break;
                        case LoginState.InRegistration:
                            {
                                // During registration only the home service areas are fetched,
                                // around the configured home city centre.
                                GetServiceDetails(AppConfig.HomeCityCentre, true);
                            }
                            break;
                        case LoginState.OpenAuthRegistrationRequired:
                            break;
                        case LoginState.Signup:
                            break;
                        case LoginState.AutoLoginFailure:
                        case LoginState.ProviderLogin:
                            break;
                        default:
                            // Any LoginState value not listed above throws, after the new state
                            // has already been stored and events raised.
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }

        /// <summary>
        /// async void: the caller cannot await it. A failed Firebase call, e.g. with no network,
        /// is logged, and only the cached token, if any, reaches the callback.
        /// </summary>
        private async void RetrievePushToken(Action<string> callbackAction)
        {
            // A non-empty cached token reaches the callback immediately, before Firebase is asked
            // for the current one.
            var token = LORRIRIAStorageManager.Instance.Get<string>(StorageKeys.GCMToken, false);

            if (!string.IsNullOrWhiteSpace(token)) callbackAction?.Invoke(token);

            try
            {
                IInstanceIdResult instanceIdResult = await Android.Gms.Extensions.TasksExtensions.AsAsync<IInstanceIdResult>(FirebaseInstanceId.Instance.GetInstanceId());
                token = instanceIdResult.Token;
            }
            catch (Exception exc)
            {
                System.Diagnostics.Debug.WriteLine(exc?.Message);
                return;
            }
            // The fresh token is saved before the callback runs, so the next call starts from it.
            LORRIRIAStorageManager.Instance.Set<string>(StorageKeys.GCMToken, token, false);
            callbackAction?.Invoke(token);
        }

        public AppConfiguration AppConfiguration { get; private set; }
        public LocalSettings LocalSettings { get; private set; }
        public HostConfiguration HostConfigurationHome { get; private set; }
        public HostConfiguration HostConfigurationRoaming { get; private set; }
        public Customer Customer { get; private set; }
        public Remarks HomeRemarks { get; private set; }
        public Remarks RoamingRemarks { get; private set; }

        public FavoriteLocations FavoriteLocations { get; private set; }
        /// <summary>
        /// Drops favorites named exactly "HOME" or "WORK", compared case-sensitively. These are
        /// exposed separately through HomeFavorite and WorkFavorite.
        /// </summary>
        public IList<FavoriteLocation> FavoriteHomeLocations => FavoriteLocations?.HomeFavorites?.Where(fav => string.Compare(fav.Name, "HOME", StringComparison.Ordinal) != 0).Where(fav => string.Compare(fav.Name, "WORK", StringComparison.Ordinal) != 0).ToList();
        public IList<FavoriteLocation> FavoriteRoamingLocations => FavoriteLocations?.RoamingFavorites?.Where(fav => string.Compare(fav.Name, "HOME", StringComparison.Ordinal) != 0).Where(fav => string.Compare(fav.Name, "WORK", StringComparison.Ordinal) != 0).ToList();
        /// <summary>
        /// Prefers the home list, and looks in the roaming list only when no home favorite of that
        /// name exists.
        /// </summary>
        public FavoriteLocation HomeFavorite => FavoriteLocations?.HomeFavorites?.FirstOrDefault(fav => string.Compare(fav.Name, "HOME", StringComparison.Ordinal) == 0) ?? FavoriteLocations?.RoamingFavorites?.FirstOrDefault(fav => string.Compare(fav.Name, "HOME", StringComparison.Ordinal) == 0);
        public FavoriteLocation WorkFavorite => FavoriteLocations?.HomeFavorites?.FirstOrDefault(fav => string.Compare(fav.Name, "WORK", StringComparison.Ordinal) == 0) ?? FavoriteLocations?.RoamingFavorites?.FirstOrDefault(fav => string.Compare(fav.Name, "WORK", StringComparison.Ordinal) == 0);
        public TrackLorlaZaContacts TrackLorlaZaContacts { get; private set; }

        public ActiveBookingPromoCodes ActiveBookingPromoCodes { get; private set; }
        public CustomerPromoCodes CustomerPromoCodes { get; private set; }

        public PaybackCredit PaybackCredit { get; private set; }
        public PromotionCampaign PromotionCampaign { get; private set; }

        public ShareAppSettings ShareSettings { get; private set; }

        /// <summary>
        /// Set to true elsewhere in this class, and cleared by the LoggedIn branch of the
        /// LoginState setter after a single use.
        /// </summary>
        public bool IgnoreAccountAuthenticationOnLogin { get; private set; }

        public bool ResumeFromNotification { get; set; }

        public event EventHandler<object> OnRegistrationComplete;
        public event EventHandler<object> OnLoggedIn;
        public event EventHandler AccountAuthenticationRequired;
        public event EventHandler AccountDetailsChanged;
        public event EventHandler<FavoriteLocations> FavoritesChanged;
        public event EventHandler<IList<ServiceProviderDetails>> OnServiceProviderUpdated;

        public string SplitPaymentToken { get; set; }

        public event EventHandler<string> OnPromptForSplitPaymentBooking;
        public event EventHandler<string> OnLogonPromptForSplitPaymentBooking;
        public event EventHandler<SplitPaymentMessage> OnSplitPaymentBookingComplete;
        public Booking SplitBooking { get; set; }
        public Booking FinishedBooking { get; set; }
        public string LogEventName { get; private set; }

        public int KeyVersion
        {
            get
            {
                // Two-digit current month converted to an int, so "03" gives 3. The value ranges
                // from 1 to 12 and changes at each month boundary.
                string month = DateTime.Now.ToString("MM");
                return Convert.ToInt32(month);
            }
        }
    }
}
