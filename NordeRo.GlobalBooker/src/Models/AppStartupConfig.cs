/*
 * Carries configuration read at startup: a customer name, service credentials and keys, a default
 * URL, a home city with its centre coordinates, and class names chosen for geocoding, nearest
 * places, routing and time-zone lookups. All values are plain settable properties with no checks.
 */
namespace NordeRo.GlobalBooker.Models
{
    public class AppStartupConfig
    {
        public string CustomerName { get; set; }

        public string CabChargeAppID { get; set; }

        public string CabChargePassword { get; set; }

        public string DefaultUrl { get; set; }

        public string FourSquareClientID { get; set; }

        public string FourSquareClientSecret { get; set; }

        public string GoogleMapsClientID { get; set; }

        public string GoogleMapsCryptoKey { get; set;}

        public string GoogleMapsWebClientAPIKey { get; set; }

        public string GoogleMapsAPIKey { get; set; }

        public string GoogleMapsPlaceLookupKey { get; set; }

        public string HomeCity { get; set; }

        public double CityCentreLatitude { get; set; }

        public double CityCentreLongitude { get; set; }

        /// <summary>
        /// The service choices are held only as strings, and nothing here checks that a named class
        /// exists.
        /// </summary>
        public string HomeGeocodeServiceClass { get; set; }

        public string HomeSystemID { get; set; }

        public string NearestPlacesServiceClass { get; set; }

        public string RoamingGeocodeServiceClass { get; set; }

        public string RoutingServiceClass { get; set; }

        public string SystemGroup { get; set;}

        public string TimeZoneServiceClass { get; set; }
    }
}
