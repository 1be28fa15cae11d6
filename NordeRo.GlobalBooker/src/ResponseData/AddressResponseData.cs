using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    /// <summary>
    /// Reply of GetAddressForGeoLocationRequest and GetAddressForPlaceIDRequest.
    /// </summary>
    public class AddressResponseData
    {
        public Address Address { get; set; }
    }
}
