/*
 * Autocomplete reply: the shared status fields plus predictions, each a place id with its main and
 * secondary text.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Common;

namespace NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Places.AutoComplete.Response
{
    /// <summary>Reply of the place autocomplete service.</summary>
    public class PlacesAutoCompleteResponse : Common.Response
    {
        [JsonProperty("predictions")]
        public IEnumerable<Prediction> Predictions { get; set; }
    }

    public class Prediction
    {
        /// <summary>
        /// The id that PlacesDetailsRequest sends as "placeid" to fetch the full address.
        /// </summary>
        [JsonProperty("place_id")]
        public string PlaceId { get; set; }

        [JsonProperty("structured_formatting")]
        public StructuredFormatting StructuredFormatting { get; set; }
    }

    public class StructuredFormatting
    {
        [JsonProperty("main_text")]
        public string MainText { get; set; }

        [JsonProperty("secondary_text")]
        public string SecondaryText { get; set; }

        /// <summary>
        /// Joins the two parts with a comma, so "Main St" and "Town" give "Main St, Town"; a blank
        /// SecondaryText gives MainText alone.
        /// </summary>
        public override string ToString() =>
            string.IsNullOrWhiteSpace(SecondaryText) ? MainText : $"{MainText}, {SecondaryText}";
    }
}
