namespace NordeRo.GlobalBooker.Models
{
    using Realms;
    /// <summary>
    /// This is an class that contains details of how to 
    /// Start the application.
    /// </summary>
    public class StartupConfig : RealmObject
    {
        /// <summary>
        /// The primary key for this realm class
        /// Customer name for login to load the app
        /// </summary>
        [PrimaryKey]
        public string CustomerName { get; set; }

        /// <summary>
        /// User ID used for Cab Charge
        /// </summary>
        public string CabChargeAppID { get; set; }

        /// <summary>
        /// Password used for Cab Charge
        /// </summary>
        public string CabChargePassword { get; set; }

        /// <summary>
        /// Base URL for Booking and Vehicle Dispatch, Fares and Route web services
        /// </summary>
        public string DefaultUrl { get; set; }

        /// <summary>
        /// Foursquare API ID
        /// </summary>
        public string FourSquareClientID { get; set; }

        /// <summary>
        /// Foursquare API secret token
        /// </summary>
        public string FourSquareClientSecret { get; set; }

        /// <summary>
        /// Google Maps API client ID
        /// </summary>
        public string GoogleMapsClientID { get; set; }

        /// <summary>
        /// Google Maps API Crypto key
        /// </summary>
        public string GoogleMapsCryptoKey { get; set; }

        /// <summary>
        /// Google Maps API Web client key
        /// </summary>
        public string GoogleMapsWebClientAPIKey { get; set; }

        /// <summary>
        /// Google Maps API key
        /// </summary>
        public string GoogleMapsAPIKey { get; set; }

        /// <summary>
        /// Google Maps API Place Lookup key
        /// </summary>
        public string GoogleMapsPlaceLookupKey { get; set; }

        /// <summary>
        /// Home city, surrounding country and state
        /// for new passenger creation
        /// </summary>
        public string HomeCity { get; set; }

        /// <summary>
        /// City centre co-ordinates to bias
        /// the Google Maps location service
        /// </summary>
        public GeoLocationCoordinate CityCentre { get; set; }

        /// <summary>
        /// Home Zone geocode service name
        /// </summary>
        public string HomeGeocodeServiceClass { get; set; }

        /// <summary>
        /// System ID in use by this app
        /// </summary>
        public string HomeSystemID { get; set; }

        /// <summary>
        /// The nearest place service class name
        /// </summary>
        public string NearestPlacesServiceClass { get; set; }

        /// <summary>
        /// The roaming zone geocode service class name
        /// </summary>
        public string RoamingGeocodeServiceClass { get; set; }

        /// <summary>
        /// The routing service class name
        /// </summary>
        public string RoutingServiceClass { get; set; }

        /// <summary>
        /// System grouping identifier
        /// </summary>
        public string SystemGroup { get; set; }

        /// <summary>
        /// The timezone service class name
        /// </summary>
        public string TimeZoneServiceClass { get; set; }

      
        /// <summary>
        /// Not stored by Realm; rebuilt from CityCentre on every read, so it throws if CityCentre
        /// is null, which is possible for a config loaded without one.
        /// </summary>
        [Ignored]
        public GEOLocation HomeCityCentre
            {
            // Each read returns a new GEOLocation, so changing the returned object never changes
            // CityCentre.
            get
                {
                return new GEOLocation()
                    {
                    Latitude = CityCentre.Latitude,
                    Longitude = CityCentre.Longitue
                    };
                }
            }

        /// <summary>
        /// Not stored by Realm. Both coordinates are 1000, well outside the valid ranges of -90..90
        /// for latitude and -180..180 for longitude, so it can never match a real position.
        /// </summary>
        [Ignored]
        public GEOLocation BadGPSLocation
            {
            // A new instance is made on each read, so compare its Latitude and Longitude values
            // rather than the object reference.
            get
                {
                return new GEOLocation()
                    {
                    Latitude = 1000.0d,
                    Longitude = 1000.0d
                    };
                }
            }

        /// <summary>
        /// Default constructor that is required when creating a Realm class
        /// </summary>
        [Preserve]
        public StartupConfig() {}

        /// <summary>
        /// Builds a stored config from an AppStartupConfig, copying every string field. Null source
        /// strings stay null because of the ?. before Clone.
        /// </summary>
        public StartupConfig(AppStartupConfig config)
        {
            // CustomerName is the Realm primary key, so a config with the same name replaces or
            // clashes with an existing stored one depending on how it is added.
            CustomerName = config.CustomerName?.Clone() as string;
            CabChargeAppID = config.CabChargeAppID?.Clone() as string;
            CabChargePassword = config.CabChargePassword?.Clone() as string;
            DefaultUrl = config.DefaultUrl?.Clone() as string;
            FourSquareClientID = config.FourSquareClientID?.Clone() as string;
            FourSquareClientSecret = config.FourSquareClientSecret?.Clone() as string;
            GoogleMapsClientID = config.GoogleMapsClientID?.Clone() as string;
            GoogleMapsCryptoKey = config.GoogleMapsCryptoKey?.Clone() as string;
            GoogleMapsWebClientAPIKey = config.GoogleMapsWebClientAPIKey?.Clone() as string;
            GoogleMapsAPIKey = config.GoogleMapsAPIKey?.Clone() as string;
            GoogleMapsPlaceLookupKey = config.GoogleMapsPlaceLookupKey?.Clone() as string;
            HomeCity = config.HomeCity?.Clone() as string;
            // The centre is always created, even when the source latitude and longitude are
            // defaults, so CityCentre is never null after this constructor.
            CityCentre = new GeoLocationCoordinate() 
                {
                Latitude = config.CityCentreLatitude, 
                Longitue = config.CityCentreLongitude
                };
            HomeGeocodeServiceClass = config.HomeGeocodeServiceClass?.Clone() as string;
            HomeSystemID = config.HomeSystemID?.Clone() as string;
            NearestPlacesServiceClass = config.NearestPlacesServiceClass?.Clone() as string;
            RoamingGeocodeServiceClass = config.RoamingGeocodeServiceClass?.Clone() as string;
            RoutingServiceClass = config.RoutingServiceClass?.Clone() as string;
            SystemGroup = config.SystemGroup?.Clone() as string;
            TimeZoneServiceClass = config.TimeZoneServiceClass?.Clone() as string;
        }
    }
}
