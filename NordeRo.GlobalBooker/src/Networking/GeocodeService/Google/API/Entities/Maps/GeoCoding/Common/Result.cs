/*
 * One geocoding match: its display address, its position under Geometry, and its address parts.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Common;

namespace NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Maps.GeoCoding.Common
{
    /// <summary>One geocoding result.</summary>
    public class Result
    {
        [JsonProperty("formatted_address")]
        public string FormattedAddress { get; set; }

        /// <summary>
        /// The position is Geometry.Location, one level down, as in the JSON.
        /// </summary>
        [JsonProperty("geometry")]
        public Geometry Geometry { get; set; }

        [JsonProperty("address_components")]
        public IEnumerable<AddressComponent> AddressComponents { get; set; }
    }
}
