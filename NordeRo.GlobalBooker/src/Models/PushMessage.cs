/*
 * Shapes for JSON push payloads, with JsonProperty mapping short wire keys onto readable property
 * names. PushMessage carries the text and its details, which hold booking status, car position and
 * ETA, promotion fields and split payments. SplitPaymentMessage is a plain title and detail pair.
 */
using Newtonsoft.Json;
using System;

namespace NordeRo.GlobalBooker.Models
{
    public class PushMessage
    {
        [JsonProperty("rd")]
        public PushMessageDetails Details { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }

    public class PushMessageDetails
    {
        [JsonProperty("BId")]
        public String BookingId { get; set; }

        [JsonProperty("Stxt")]
        public String BookingStatusLabel { get; set; }
        
        [JsonProperty("Sts")]
        public DispatchStatus BookingStatus { get; set; }

        [JsonProperty("Car")]
        public String CarLabel { get; set; }

        [JsonProperty("Lat")]
        public Double Latitude { get; set; }

        [JsonProperty("Lng")]
        public Double Longitude { get; set; }

        [JsonProperty("LCT")]
        public DateTime LocalCarTime { get; set; }

        /// <summary>
        /// Minutes are held as a Double, so fractional values such as 2.5 are kept.
        /// </summary>
        [JsonProperty("ETA")]
        public Double CarEtaInMinutes { get; set; }

        [JsonProperty("SAd")]
        public Boolean PromotionAdsEnabled { get; set; }

        [JsonProperty("AHD")]
        public String PromotionCampaignHeading { get; set; }

        [JsonProperty("ADT")]
        public String PromotionCampaignBody { get; set; }

        [JsonProperty("URL")]
        public String PromotionCampaignUrl { get; set; }

        /// <summary>
        /// Left null when the payload has no Splits key.
        /// </summary>
        [JsonProperty("Splits")]
        public SplitPayment[] Splits { get; set; }
    }

    public class SplitPaymentMessage
    {
        public string Title { get; set; }
        public string Detail { get; set; }
    }
}
