/*
 * Request/response pair for the Registration controller's ResendVerification action. The request
 * carries ResendVerificationRequestData in a POST. The response deserializes the AppResponse
 * envelope and copies the envelope's Data and Header into the base WebAPIResponse fields.
 */
using NordeRo.GlobalBooker.Models;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.RequestData;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Registration
{
    public class ResendVerificationRequest : WebAPIRequest
    {
        public ResendVerificationRequest(RequestType requestType, ResendVerificationRequestData requestData)
            : base(requestType, "Registration", null, HttpMethod.Post, "ResendVerification")
        {
            this.RequestObject = requestData;
        }
    }

    public class ResendVerificationResponse : WebAPIResponse
    {
        public ResendVerificationResponse(string responseJson)
            : base(responseJson)
        {
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<ResendVerificationResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
