/*
 * Posts PlaceIDRequestData to General/GetAddressForPlaceID and unwraps the reply into
 * AddressResponseData with its header.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.General
{
    /// <summary>
    /// The full address, with its position, of a platform search result.
    /// </summary>
    public class GetAddressForPlaceIDRequest : WebAPIRequest
    {
        /// <summary>
        /// The place identifier travels in the body, and the path segment is null.
        /// </summary>
        public GetAddressForPlaceIDRequest(RequestType requestType, PlaceIDRequestData requestData)
            : base(requestType, "General", null, HttpMethod.Post, "GetAddressForPlaceID")
        {
            this.RequestObject = requestData;
        }
    }

    public class GetAddressForPlaceIDResponse : WebAPIResponse
    {
        public GetAddressForPlaceIDResponse(string responseJson)
            : base(responseJson)
        {
            // Uses the same reply type as reverse geocoding, so a search result and a tapped
            // position end in the same address shape.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<AddressResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
