/*
 * Posts ServiceRequestData to CustomerApp/Service and unwraps the JSON reply into
 * ServiceResponseData and its header.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.CustomerApp
{
    public class ServiceRequest : WebAPIRequest
    {
        /// <summary>
        /// The host comes from requestType, and the data travels in RequestObject.
        /// </summary>
        public ServiceRequest(RequestType requestType, ServiceRequestData requestData)
            : base(requestType, "CustomerApp", null, HttpMethod.Post, "Service")
        {
            this.RequestObject = requestData;
        }
    }

    public class ServiceResponse : WebAPIResponse
    {
        public ServiceResponse(string responseJson)
            : base(responseJson)
        {
            // The Data and Header of the envelope are copied out, and the envelope is dropped.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<ServiceResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
