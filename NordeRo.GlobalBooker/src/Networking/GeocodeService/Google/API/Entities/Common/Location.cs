using Newtonsoft.Json;

namespace NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Common
{
    /// <summary>A position as the Google web services write it ("lat", "lng").</summary>
    public class Location
    {
        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        [JsonProperty("lat")]
        public double Latitude { get; set; }

        [JsonProperty("lng")]
        public double Longitude { get; set; }
    }
}
