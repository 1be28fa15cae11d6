/*
 * Sends LoginRequestData as a POST call named "Login" in the "AppSession" group, then reads the
 * reply as AppResponse<LoginResponseData>, keeping its Header and Data.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.AppSession
{
    public class LoginRequest : WebAPIRequest
    {
        public LoginRequest(RequestType requestType, LoginRequestData requestData)
            : base(requestType, "AppSession", null, HttpMethod.Post, "Login")
        {
            // Setting RequestObject follows the base call, because the base constructor runs
            // first.
            this.RequestObject = requestData;
        }
    }

    public class LoginResponse : WebAPIResponse
    {
        public LoginResponse(string responseJson)
            : base(responseJson)
        {
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<LoginResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
