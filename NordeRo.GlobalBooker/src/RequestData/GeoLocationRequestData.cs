using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Data of GetAddressForGeoLocationRequest.
    /// </summary>
    public class GeoLocationRequestData
    {
        public GEOLocation GEOLocation { get; set; }
    }
}
