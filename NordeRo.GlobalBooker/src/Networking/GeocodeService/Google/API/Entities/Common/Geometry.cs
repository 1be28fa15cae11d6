/*
 * JSON "geometry" object of a Google reply, holding its position as a Location.
 */
using Newtonsoft.Json;

namespace NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Common
{
    public class Geometry
    {
        [JsonProperty("location")]
        public Location Location { get; set; }
    }
}
