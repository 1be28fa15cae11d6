/*
 * Builds the place-details URL for GooglePlaces.Details.QueryAsync, asking for a fixed set of
 * fields.
 */
using NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Places.Details.Request.Enums;

namespace NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Places.Details.Request
{
    /// <summary>The address and position of a suggested place.</summary>
    public class PlacesDetailsRequest
    {
        public string SessionToken { get; set; }
        public string Key { get; set; }
        public string PlaceId { get; set; }
        public FieldTypes Fields { get; set; }

        /// <summary>
        /// The requested fields match what DetailsResult maps: address parts, formatted address,
        /// geometry and name, plus place_id. An empty SessionToken is left out.
        /// </summary>
        public string GetUrl() =>
            GoogleWebService.BuildUrl("place/details",
                ("placeid", PlaceId),
                ("fields", "address_component,formatted_address,geometry,name,place_id"),
                ("sessiontoken", string.IsNullOrEmpty(SessionToken) ? null : SessionToken),
                ("key", Key));
    }
}
