/*
 * Builds the place-autocomplete URL for GooglePlaces.AutoComplete.QueryAsync; each unset option is
 * passed as null, so BuildUrl leaves it out.
 */
using System.Globalization;
using NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Common;

namespace NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Places.AutoComplete.Request
{
    /// <summary>Place suggestions for typed text around a position.</summary>
    public class PlacesAutoCompleteRequest
    {
        public string Key { get; set; }
        public string Input { get; set; }
        public string SessionToken { get; set; }
        public bool Strictbounds { get; set; }
        public double? Radius { get; set; }
        public Location Location { get; set; }

        /// <summary>
        /// An empty SessionToken and a null Location or Radius drop their parameters. A Radius of
        /// 1500.5 is written "1500.5" in any culture. Strictbounds true adds a bare "strictbounds"
        /// flag with no value; false omits it.
        /// </summary>
        public string GetUrl() =>
            GoogleWebService.BuildUrl("place/autocomplete",
                ("input", Input),
                ("sessiontoken", string.IsNullOrEmpty(SessionToken) ? null : SessionToken),
                ("location", Location == null ? null : GoogleWebService.LatLng(Location.Latitude, Location.Longitude)),
                ("radius", Radius?.ToString(CultureInfo.InvariantCulture)),
                ("strictbounds", Strictbounds ? string.Empty : null),
                ("key", Key));
    }
}
