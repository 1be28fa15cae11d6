/*
 * Request/response pair for the Registration controller's VerifyCustomer action. The request POSTs
 * VerifyCustomerRequestData. The response unwraps the AppResponse envelope, leaving the
 * VerifyCustomerResponseData in the untyped base Response alongside the envelope Header.
 */
using NordeRo.GlobalBooker.Models;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.RequestData;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Registration
{
    public class VerifyCustomerRequest : WebAPIRequest
    {
        public VerifyCustomerRequest(RequestType requestType, VerifyCustomerRequestData requestData)
            : base(requestType, "Registration", null, HttpMethod.Post, "VerifyCustomer")
        {
            this.RequestObject = requestData;
        }
    }

    public class VerifyCustomerResponse : WebAPIResponse
    {
        public VerifyCustomerResponse(string responseJson)
            : base(responseJson)
        {
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<VerifyCustomerResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
