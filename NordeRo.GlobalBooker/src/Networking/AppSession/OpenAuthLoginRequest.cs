/*
 * Posts OpenAuthLoginRequestData to "OpenAuthLogin" in the "AppSession" group, then reads the
 * reply as AppResponse<OpenAuthLoginResponseData> and keeps its Header and Data on this object.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.AppSession
{
    public class OpenAuthLoginRequest : WebAPIRequest
    {
        public OpenAuthLoginRequest(RequestType requestType, OpenAuthLoginRequestData requestData)
            : base(requestType, "AppSession", null, HttpMethod.Post, "OpenAuthLogin")
        {
            this.RequestObject = requestData;
        }
    }

    public class OpenAuthLoginResponse : WebAPIResponse
    {
        public OpenAuthLoginResponse(string responseJson)
            : base(responseJson)
        {
            // Invalid JSON makes Newtonsoft throw from this constructor, after the base
            // constructor has run.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<OpenAuthLoginResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
