/*
 * Asks Booking/GetServiceEstimate for an estimate and unwraps the JSON reply into
 * ServiceEstimateResponseData. The request has two constructors that take different data types but
 * build the same POST. Only the body differs between them.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Booking
{
    public class GetServiceEstimateRequest : WebAPIRequest
    {
        /// <summary>
        /// Overload resolution on the argument's compile-time type picks this constructor or the
        /// next one. Each stores its object unchanged as RequestObject.
        /// </summary>
        public GetServiceEstimateRequest(RequestType requestType, ServiceEstimateRequestData requestData)
            : base(requestType, "Booking", null, HttpMethod.Post, "GetServiceEstimate")
        {
            this.RequestObject = requestData;
        }

        public GetServiceEstimateRequest(RequestType requestType, GetServiceEstimateRequestData requestData)
            : base(requestType, "Booking", null, HttpMethod.Post, "GetServiceEstimate")
        {
            this.RequestObject = requestData;
        }
    }

    public class GetServiceEstimateResponse : WebAPIResponse
    {
        public GetServiceEstimateResponse(string responseJson)
            : base(responseJson)
        {
            // Both request forms share this single reply shape, so one response class serves
            // either constructor.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<ServiceEstimateResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
