/*
 * Place-details reply: the shared status fields plus one result with the place's name, address,
 * position and address parts.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Common;

namespace NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Places.Details.Response
{
    /// <summary>Reply of the place details service.</summary>
    public class PlacesDetailsResponse : Common.Response
    {
        /// <summary>
        /// A single object, not a list as in GeocodeResponse. The base is written Common.Response
        /// because the plain name Response here names the enclosing namespace.
        /// </summary>
        [JsonProperty("result")]
        public DetailsResult Result { get; set; }
    }

    public class DetailsResult
    {
        [JsonProperty("formatted_address")]
        public string FormattedAddress { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("geometry")]
        public Geometry Geometry { get; set; }

        [JsonProperty("address_components")]
        public IEnumerable<AddressComponent> AddressComponents { get; set; }
    }
}
