/*
 * Geocoding reply: the shared status fields plus the list of matching results, read by
 * Newtonsoft.Json.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Common;

namespace NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Maps.GeoCoding.Common
{
    /// <summary>Reply of the geocoding service.</summary>
    public class GeocodeResponse : Response
    {
        /// <summary>
        /// Stays null when the reply has no "results" key.
        /// </summary>
        [JsonProperty("results")]
        public IEnumerable<Result> Results { get; set; }
    }
}
