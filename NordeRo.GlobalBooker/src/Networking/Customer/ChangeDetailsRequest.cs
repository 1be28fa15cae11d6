/*
 * Posts ChangeDetailsRequestData to Customer/ChangeDetails and unwraps the JSON reply into
 * ChangeDetailsResponseData and its header.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Customer
{
    /// <summary>
    /// Stores the customer's profile and notification settings; answers the stored customer.
    /// </summary>
    public class ChangeDetailsRequest : WebAPIRequest
    {
        /// <summary>
        /// Profile and notification settings travel together in one body, and the path segment
        /// stays null.
        /// </summary>
        public ChangeDetailsRequest(RequestType requestType, ChangeDetailsRequestData requestData)
            : base(requestType, "Customer", null, HttpMethod.Post, "ChangeDetails")
        {
            this.RequestObject = requestData;
        }
    }

    public class ChangeDetailsResponse : WebAPIResponse
    {
        public ChangeDetailsResponse(string responseJson)
            : base(responseJson)
        {
            // The stored customer comes back in this object, so the caller can refresh from it
            // without a second request.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<ChangeDetailsResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
