/*
 * Repeats HostResponseData's host members and adds currency, time zone, roaming system and fee
 * settings. Eight members are DataStampedResponse sections, one for each stamp ServiceRequestData
 * sends, so the app keeps each cached section whose reply has InSync Yes.
 */
using System.Collections.Generic;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    /// <summary>
    /// The service offered at a pickup location.
    /// </summary>
    public class ServiceResponseData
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
        /// <summary>
        /// This currency pair belongs to the service, while ServiceEstimateResponseData carries its
        /// own pair for an estimate.
        /// </summary>
        public string CurrencySymbol { get; set; }
        public string CurrencyCode { get; set; }
        public string RoamingSystemID { get; set; }
        public string TimeZoneID { get; set; }
        public bool BookingFeeRequiredForCashBooking { get; set; }
        public string ServiceFeeLink { get; set; }
        public bool FlightOptionEnabled { get; set; }
        public DataStampedResponse<AppServiceSettings> ServiceSettings { get; set; }
        /// <summary>
        /// Payment gateways and fleet settings come as arrays, unlike the sections below that are
        /// typed as lists.
        /// </summary>
        public DataStampedResponse<PaymentGatewaySettings[]> PaymentGateways { get; set; }
        public DataStampedResponse<FleetServiceSettings[]> FleetSettings { get; set; }
        /// <summary>
        /// Its stamp goes back as RoamingBoundariesDataStamp, a name that differs from this
        /// member's.
        /// </summary>
        public DataStampedResponse<List<GEOLocation>> RoamingSystemBoundaries { get; set; }
        /// <summary>
        /// Its stamp goes back as ServiceAreaBoundaryDataStamp, in the singular.
        /// </summary>
        public DataStampedResponse<List<GEOLocation>> ServiceAreaBoundaries { get; set; }
        public DataStampedResponse<List<TipInfo>> Tips { get; set; }
        /// <summary>
        /// The metered and fixed-price disclaimers are stamped separately, so one can change
        /// without the other being resent.
        /// </summary>
        public DataStampedResponse<string> FareEstimateMeteredDisclaimer { get; set; }
        public DataStampedResponse<string> FareEstimateFixedPriceDisclaimer { get; set; }
    }
}
