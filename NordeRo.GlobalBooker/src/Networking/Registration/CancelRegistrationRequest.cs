/*
 * Request/response pair for the Registration controller's CancelRegistration action. The request
 * POSTs a CancelRegistrationRequestData body. The response deserializes the reply envelope,
 * placing its Data in the untyped base Response and copying its Header.
 */
using NordeRo.GlobalBooker.Models;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.RequestData;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Registration
{
    public class CancelRegistrationRequest : WebAPIRequest
    {
        public CancelRegistrationRequest(RequestType requestType, CancelRegistrationRequestData requestData)
            : base(requestType, "Registration", null, HttpMethod.Post, "CancelRegistration")
        {
            this.RequestObject = requestData;
        }
    }

    public class CancelRegistrationResponse : WebAPIResponse
    {
        public CancelRegistrationResponse(string responseJson)
            : base(responseJson)
        {
            // Malformed JSON makes JsonConvert throw, and that exception propagates out of this
            // constructor to whoever builds the response.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<CancelRegistrationResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
