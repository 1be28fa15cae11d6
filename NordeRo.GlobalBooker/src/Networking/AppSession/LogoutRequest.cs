/*
 * Pairs the logout call, posted with no request object, with its reply. The reply JSON is read as
 * an envelope holding a MessageResponse and a header.
 */
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.AppSession
{
    /// <summary>
    /// Ends the session named in the request header; nothing is sent in Data.
    /// </summary>
    public class LogoutRequest : WebAPIRequest
    {
        public LogoutRequest(RequestType requestType)
            : base(requestType, "AppSession", null, HttpMethod.Post, "Logout")
        {
        }
    }

    public class LogoutResponse : WebAPIResponse
    {
        public LogoutResponse(string responseJson)
            : base(responseJson)
        {
            // The header is kept along with the data, since its ErrorCode tells whether the call
            // succeeded.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<MessageResponse>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
