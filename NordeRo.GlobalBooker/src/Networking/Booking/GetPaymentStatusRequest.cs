/*
 * Sends PaymentStatusRequestData by POST to Booking/GetPaymentStatus and unwraps the JSON reply
 * into PaymentStatusResponseData with its header. Only the Data and Header of the envelope are
 * kept.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Booking
{
    /// <summary>
    /// Asks whether the payment of a completed split-payment booking is finished.
    /// </summary>
    public class GetPaymentStatusRequest : WebAPIRequest
    {
        /// <summary>
        /// Adds no path segment, so the request is defined by its host, the action name and the
        /// posted data alone.
        /// </summary>
        public GetPaymentStatusRequest(RequestType requestType, PaymentStatusRequestData requestData)
            : base(requestType, "Booking", null, HttpMethod.Post, "GetPaymentStatus")
        {
            this.RequestObject = requestData;
        }
    }

    public class GetPaymentStatusResponse : WebAPIResponse
    {
        public GetPaymentStatusResponse(string responseJson)
            : base(responseJson)
        {
            // The AppResponse envelope is read once and dropped. Only its two members reach the
            // response object.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<PaymentStatusResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
