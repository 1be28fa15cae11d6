/*
 * Request and reply for the "ChangePassword" POST call in the "AppSession" group. The request
 * wraps ChangePasswordRequestData, and the reply is read as
 * AppResponse<ChangePasswordResponseData>.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.AppSession
{
    public class ChangePasswordRequest : WebAPIRequest
    {
        public ChangePasswordRequest(RequestType requestType, ChangePasswordRequestData requestData)
            : base(requestType, "AppSession", null, HttpMethod.Post, "ChangePassword")
        {
            this.RequestObject = requestData;
        }
    }

    public class ChangePasswordResponse : WebAPIResponse
    {
        public ChangePasswordResponse(string responseJson)
            : base(responseJson)
        {
            // Header and Data come from the same envelope, so both describe one reply. Malformed
            // JSON throws before either is set.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<ChangePasswordResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
