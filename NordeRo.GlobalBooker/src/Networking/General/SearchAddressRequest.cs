/*
 * Posts SearchAddressRequestData to General/SearchAddress. The JSON reply is unwrapped into
 * AddressListResponseData and the header.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.General
{
    /// <summary>
    /// Address search through the platform: addresses matching typed text.
    /// </summary>
    public class SearchAddressRequest : WebAPIRequest
    {
        /// <summary>
        /// The typed text travels in the body. The host comes from requestType.
        /// </summary>
        public SearchAddressRequest(RequestType requestType, SearchAddressRequestData requestData)
            : base(requestType, "General", null, HttpMethod.Post, "SearchAddress")
        {
            this.RequestObject = requestData;
        }
    }

    public class SearchAddressResponse : WebAPIResponse
    {
        public SearchAddressResponse(string responseJson)
            : base(responseJson)
        {
            // Reads a list type, unlike the single-address lookups. A chosen entry is resolved
            // further through GetAddressForPlaceID.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<AddressListResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
