/*
 * Holds a home URL and a roaming URL, each with its own compression flag, plus the service status
 * and failure message; ServiceResponseData repeats these members.
 */
using System.Collections.Generic;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    /// <summary>
    /// The home and roaming hosts that serve the app's location.
    /// </summary>
    public class HostResponseData
    {
        public string HomeURL { get; set; }
        public bool HomeCompressionEnabled { get; set; }
        public string RoamingURL { get; set; }
        public bool RoamingCompressionEnabled { get; set; }
        public string HomeSystemCityName { get; set; }
        public bool IsRoaming { get; set; }
        public bool IsServiced { get; set; }
        public string ServiceFailureMessage { get; set; }
        public bool FixedPriceEnabled { get; set; }
        public string UpdatedDefaultHostURL { get; set; }
        public int HostThresholdKm { get; set; }
        /// <summary>
        /// Stamped boundary points; the request sends HomeSystemBoundariesDataStamp, so an
        /// unchanged boundary comes back with InSync Yes.
        /// </summary>
        public DataStampedResponse<List<GEOLocation>> HomeSystemBoundaries { get; set; }
    }
}
