/*
 * Builds the "UpdateAccountDetails" POST call in the "Account" group from
 * UpdateAccountDetailsRequestData, and turns the JSON reply into an
 * UpdateAccountDetailsResponseData and its header.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Account
{
    /// <summary>
    /// Stores the customer's business account details.
    /// </summary>
    public class UpdateAccountDetailsRequest : WebAPIRequest
    {
        public UpdateAccountDetailsRequest(RequestType requestType, UpdateAccountDetailsRequestData requestData)
            : base(requestType, "Account", null, HttpMethod.Post, "UpdateAccountDetails")
        {
            this.RequestObject = requestData;
        }
    }

    public class UpdateAccountDetailsResponse : WebAPIResponse
    {
        public UpdateAccountDetailsResponse(string responseJson)
            : base(responseJson)
        {
            // The whole string is read as AppResponse<UpdateAccountDetailsResponseData>, and only
            // its Data and Header are copied onto this object.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<UpdateAccountDetailsResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
