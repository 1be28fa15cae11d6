/*
 * Holds the search results as a mutable List, unlike AddressResponseData, which holds one Address;
 * an empty list means nothing was found.
 */
using System.Collections.Generic;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    /// <summary>
    /// Reply of SearchAddressRequest.
    /// </summary>
    public class AddressListResponseData
    {
        public List<Address> Addresses { get; set; }
    }
}
