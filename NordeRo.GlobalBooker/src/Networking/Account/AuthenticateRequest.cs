/*
 * Sends AuthenticateAccountRequestData as a POST call named "Authenticate" in the "Account" group,
 * then reads the JSON reply as an AppResponse envelope and keeps its Header and Data.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Account
{
    public class AuthenticateRequest : WebAPIRequest
    {
        public AuthenticateRequest(RequestType requestType, AuthenticateAccountRequestData requestData)
            : base(requestType, "Account", null, HttpMethod.Post, "Authenticate")
        {
            this.RequestObject = requestData;
        }
    }

    public class AuthenticateResponse : WebAPIResponse
    {
        public AuthenticateResponse(string responseJson)
            : base(responseJson)
        {
            // If the JSON is not valid, Newtonsoft throws here, after the base constructor has
            // already received the same string.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<AuthenticateAccountResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
