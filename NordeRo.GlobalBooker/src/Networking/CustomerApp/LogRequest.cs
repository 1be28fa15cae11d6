/*
 * Posts a LogRequestData line to CustomerApp/Log. A reply, if parsed, carries only a
 * MessageResponse.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.CustomerApp
{
    /// <summary>
    /// Sends a line to the server's log; nothing waits for the reply.
    /// </summary>
    public class LogRequest : WebAPIRequest
    {
        /// <summary>
        /// The log entry travels as the body, with a null path segment.
        /// </summary>
        public LogRequest(RequestType requestType, LogRequestData requestData)
            : base(requestType, "CustomerApp", null, HttpMethod.Post, "Log")
        {
            this.RequestObject = requestData;
        }
    }

    public class LogResponse : WebAPIResponse
    {
        public LogResponse(string responseJson)
            : base(responseJson)
        {
            // If a LogResponse is built at all, it must still be given an AppResponse JSON object.
            // An empty body makes DeserializeObject return null and the next line throw.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<MessageResponse>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
