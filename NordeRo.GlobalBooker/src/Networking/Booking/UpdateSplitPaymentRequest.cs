/*
 * Posts one of two split-update data types to Booking/UpdateSplitPayment. Building the response
 * parses the reply JSON twice: first in the UpdateResponse base constructor as
 * UpdateBookingResponseData, then here as UpdateSplitBookingResponseData. The second result is the
 * one left in Response and Header.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Booking
{
    public class UpdateSplitPaymentRequest : WebAPIRequest
    {
        /// <summary>
        /// Takes UpdateSplitBookingRequestData. The overload below takes
        /// UpdateSplitPaymentRequestData and builds an identical POST.
        /// </summary>
        public UpdateSplitPaymentRequest(RequestType requestType, UpdateSplitBookingRequestData requestData)
            : base(requestType, "Booking", null, HttpMethod.Post, "UpdateSplitPayment")
        {
            this.RequestObject = requestData;
        }

        public UpdateSplitPaymentRequest(RequestType requestType, UpdateSplitPaymentRequestData requestData)
            : base(requestType, "Booking", null, HttpMethod.Post, "UpdateSplitPayment")
        {
            this.RequestObject = requestData;
        }
    }

    /// <summary>
    /// An UpdateResponse too, so the booking-update handler that answers split invitations accepts
    /// it; Response holds the UpdateSplitBookingResponseData.
    /// </summary>
    public class UpdateSplitPaymentResponse : UpdateResponse
    {
        public UpdateSplitPaymentResponse(string responseJson)
            : base(responseJson)
        {
            // Replaces the values the UpdateResponse constructor set. If that first parse throws,
            // this line never runs.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<UpdateSplitBookingResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
