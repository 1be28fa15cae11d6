/*
 * Builds the reverse-geocoding URL that GoogleMaps.LocationGeocode.QueryAsync fetches.
 */
using NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Common;

namespace NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Maps.GeoCoding.Request
{
    /// <summary>Reverse geocoding: the addresses at a position.</summary>
    public class LocationGeocodeRequest
    {
        public string Key { get; set; }
        public Location Location { get; set; }

        /// <summary>
        /// Location must be set, or this throws. For 51.5,-0.12 it gives
        /// .../geocode/json?latlng=51.5%2C-0.12&amp;key=..., and a null Key is left out.
        /// </summary>
        public string GetUrl() =>
            GoogleWebService.BuildUrl("geocode", ("latlng", GoogleWebService.LatLng(Location.Latitude, Location.Longitude)), ("key", Key));
    }
}
