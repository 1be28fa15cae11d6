using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Asks for the service at PickupLocation, with the stamps of the sections already cached.
    /// </summary>
    public class ServiceRequestData
    {
        public GEOLocation PickupLocation { get; set; }
        public string ServiceSettingsDataStamp { get; set; }
        public string PaymentGatewaysDataStamp { get; set; }
        public string FleetSettingsDataStamp { get; set; }
        public string RoamingBoundariesDataStamp { get; set; }
        public string ServiceAreaBoundaryDataStamp { get; set; }
        public string TipsDataStamp { get; set; }
        public string FareEstimateMeteredDisclaimerDataStamp { get; set; }
        public string FareEstimateFixedPriceDisclaimerDataStamp { get; set; }
    }
}
