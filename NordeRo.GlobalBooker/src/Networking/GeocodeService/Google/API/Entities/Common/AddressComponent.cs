/*
 * Maps one JSON address component to names and types. The raw "types" strings are kept as given,
 * and Types turns them into enum values on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Common.Enums;

namespace NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Common
{
    /// <summary>One part of an address; types Google names that have no enum value are left out.</summary>
    public class AddressComponent
    {
        [JsonProperty("long_name")]
        public string LongName { get; set; }

        [JsonProperty("short_name")]
        public string ShortName { get; set; }

        /// <summary>
        /// These raw strings are what round-trip through JSON. Types is derived from them.
        /// </summary>
        [JsonProperty("types")]
        public List<string> TypeNames { get; set; }

        /// <summary>
        /// Rebuilds a new list on every get. A null TypeNames gives an empty result. Names are
        /// parsed ignoring case, so "Locality" and "locality" parse alike. For ["x", "y"] where
        /// only "x" names a member, the result holds one value.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<AddressComponentType> Types =>
            (TypeNames ?? new List<string>())
                .Select(name => Enum.TryParse(name, true, out AddressComponentType type) ? (AddressComponentType?)type : null)
                .Where(type => type != null)
                .Select(type => type.Value)
                .ToList();
    }
}
