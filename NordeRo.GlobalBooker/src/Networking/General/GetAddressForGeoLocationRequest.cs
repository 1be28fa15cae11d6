/*
 * Posts GeoLocationRequestData to General/GetAddressForGeoLocation. The JSON reply is unwrapped
 * into AddressResponseData and the header.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.General
{
    /// <summary>
    /// Reverse geocoding through the platform: the address at a position.
    /// </summary>
    public class GetAddressForGeoLocationRequest : WebAPIRequest
    {
        /// <summary>
        /// The position travels only in the body. The host comes from requestType.
        /// </summary>
        public GetAddressForGeoLocationRequest(RequestType requestType, GeoLocationRequestData requestData)
            : base(requestType, "General", null, HttpMethod.Post, "GetAddressForGeoLocation")
        {
            this.RequestObject = requestData;
        }
    }

    public class GetAddressForGeoLocationResponse : WebAPIResponse
    {
        public GetAddressForGeoLocationResponse(string responseJson)
            : base(responseJson)
        {
            // Uses the same AddressResponseData type that GetAddressForPlaceIDResponse reads, so
            // an address from either lookup can be handled alike.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<AddressResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
