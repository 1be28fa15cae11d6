using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Data of GetNearbyVehiclesRequest; a null fleet or car type means any.
    /// </summary>
    public class GetNearbyVehiclesRequestData
    {
        public GEOLocation GEOLocation { get; set; }
        public string FleetID { get; set; }
        public string CarTypeID { get; set; }
    }
}
