/*
 * Posts GetAccountDetailsRequestData to the Customer controller's GetAccountDetails action. The
 * JSON reply is unwrapped into GetAccountDetailsResponseData and the header.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Customer
{
    public class GetAccountDetailsRequest : WebAPIRequest
    {
        /// <summary>
        /// The host is chosen by requestType, and the query travels in RequestObject.
        /// </summary>
        public GetAccountDetailsRequest(RequestType requestType, GetAccountDetailsRequestData requestData)
            : base(requestType, "Customer", null, HttpMethod.Post, "GetAccountDetails")
        {
            this.RequestObject = requestData;
        }
    }

    public class GetAccountDetailsResponse : WebAPIResponse
    {
        public GetAccountDetailsResponse(string responseJson)
            : base(responseJson)
        {
            // Only the envelope's Data and Header are kept.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<GetAccountDetailsResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
