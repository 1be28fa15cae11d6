/*
 * Request/response pair for the Registration controller's RegisterCustomer action. The request
 * POSTs RegisterCustomerRequestData. The response reads the AppResponse envelope and keeps its
 * Data as the base Response, which callers cast to RegisterCustomerResponseData, and its Header.
 */
using NordeRo.GlobalBooker.Models;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.RequestData;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Registration
{
    public class RegisterCustomerRequest : WebAPIRequest
    {
        public RegisterCustomerRequest(RequestType requestType, RegisterCustomerRequestData requestData)
            : base(requestType, "Registration", null, HttpMethod.Post, "RegisterCustomer")
        {
            this.RequestObject = requestData;
        }
    }

    public class RegisterCustomerResponse : WebAPIResponse
    {
        public RegisterCustomerResponse(string responseJson)
            : base(responseJson)
        {
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<RegisterCustomerResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
