/*
 * Carries the text to search for and the LocationType that results should match;
 * AddressListResponseData holds what is found.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Data of SearchAddressRequest.
    /// </summary>
    public class SearchAddressRequestData
    {
        public string SearchText { get; set; }
        public LocationType LocationType { get; set; }
    }
}
