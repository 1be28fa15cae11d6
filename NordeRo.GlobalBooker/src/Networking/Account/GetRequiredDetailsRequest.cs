/*
 * Posts GetAccountRequiredDetailsRequestData to "GetRequiredDetails" in the "Account" group, then
 * splits the reply envelope into Header and the typed Data, which is kept as Response.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Account
{
    public class GetRequiredDetailsRequest : WebAPIRequest
    {
        public GetRequiredDetailsRequest(RequestType requestType, GetAccountRequiredDetailsRequestData requestData)
            : base(requestType, "Account", null, HttpMethod.Post, "GetRequiredDetails")
        {
            // RequestObject is set only after the base constructor returns, so that constructor
            // never sees the request data.
            this.RequestObject = requestData;
        }
    }

    public class GetRequiredDetailsResponse : WebAPIResponse
    {
        public GetRequiredDetailsResponse(string responseJson)
            : base(responseJson)
        {
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<GetAccountRequiredDetailsResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
