/*
 * Posts SplitPaymentRequestData to Booking/SplitPayments. The JSON reply is unwrapped into a
 * single BookingStatus and the header.
 */
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Booking
{
    public class SplitPaymentsRequest : WebAPIRequest
    {
        /// <summary>
        /// The split details travel only in the body, and the path segment stays null.
        /// </summary>
        public SplitPaymentsRequest(RequestType requestType, SplitPaymentRequestData requestData)
            : base(requestType, "Booking", null, HttpMethod.Post, "SplitPayments")
        {
            this.RequestObject = requestData;
        }
    }

    public class SplitPaymentsResponse : WebAPIResponse
    {
        public SplitPaymentsResponse(string responseJson)
            : base(responseJson)
        {
            // Reads the same BookingStatus type that StatusResponse reads, one object rather than
            // a list.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<BookingStatus>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
