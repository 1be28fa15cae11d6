/*
 * Maps the status fields that every Google web-service reply shares, and turns the status text
 * into the Status enum.
 */
using System;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Common.Enums;

namespace NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Common
{
    /// <summary>Status part shared by every Google web-service reply.</summary>
    public class Response
    {
        [JsonProperty("status")]
        public string StatusText { get; set; }

        [JsonProperty("error_message")]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Drops underscores and ignores case, so "ZERO_RESULTS" becomes ZeroResults; a null or
        /// unmatched text gives Unknown.
        /// </summary>
        [JsonIgnore]
        public Status Status =>
            Enum.TryParse((StatusText ?? string.Empty).Replace("_", string.Empty), true, out Status status) ? status : Status.Unknown;
    }
}
