/*
 * Holds a timezone lookup result filled by Json.NET, with each property bound to the JSON key
 * named in its JsonProperty attribute, including the snake-case error_message.
 */
using Newtonsoft.Json;

// Sample in c# to returning the timezone response
// http://maps.googleapis.com/maps/api/timezone/json?location=38.908133,-77.047119&timestamp=1331161200&sensor=false

namespace NordeRo.GlobalBooker.Models
{
    public class GoogleTimeZoneInfo
    {
        #region Properties

        /// <summary>
        /// The offsets are kept as double, exactly as they appear in the JSON.
        /// </summary>
        [JsonProperty(PropertyName = "dstOffset")]
        public double DSTOffset { get; set; }
        [JsonProperty(PropertyName = "rawOffset")]
        public double RawOffset { get; set; }
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }
        [JsonProperty(PropertyName = "timeZoneId")]
        public string TimeZoneID { get; set; }
        [JsonProperty(PropertyName = "timeZoneName")]
        public string TimeZoneName { get; set; }
        [JsonProperty(PropertyName = "error_message")]
        public string ErrorMessage { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// This empty public constructor lets Json.NET create the object before it assigns the
        /// mapped properties.
        /// </summary>
        public GoogleTimeZoneInfo()
        {

        }

        #endregion
    }
}
