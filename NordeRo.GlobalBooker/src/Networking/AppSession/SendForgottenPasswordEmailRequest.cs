/*
 * Posts SendForgottenPasswordEmailRequestData to "SendForgottenPasswordEmail" in the "AppSession"
 * group, then reads the JSON reply into a SendForgottenPasswordEmailResponseData together with its
 * header.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.AppSession
{
    public class SendForgottenPasswordEmailRequest : WebAPIRequest
    {
        public SendForgottenPasswordEmailRequest(RequestType requestType, SendForgottenPasswordEmailRequestData requestData)
            : base(requestType, "AppSession", null, HttpMethod.Post, "SendForgottenPasswordEmail")
        {
            this.RequestObject = requestData;
        }
    }

    public class SendForgottenPasswordEmailResponse : WebAPIResponse
    {
        public SendForgottenPasswordEmailResponse(string responseJson)
            : base(responseJson)
        {
            // The whole reply string is read as an AppResponse envelope, and only its Data and
            // Header are copied onto this object.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<SendForgottenPasswordEmailResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
