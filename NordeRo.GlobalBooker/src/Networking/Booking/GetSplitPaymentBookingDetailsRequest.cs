/*
 * Fetches a split-payment booking's details from Booking/GetSplitPaymentBookingDetails. Two
 * request data types are accepted. Whichever is used, the JSON reply is unwrapped into
 * SplitPaymentBookingResponseData and its header.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Booking
{
    public class GetSplitPaymentBookingDetailsRequest : WebAPIRequest
    {
        /// <summary>
        /// Takes SplitPaymentBookingRequestData, while the next constructor takes
        /// GetSplitPaymentBookingDetailsRequestData. Controller, method and action match, so only
        /// the posted body differs.
        /// </summary>
        public GetSplitPaymentBookingDetailsRequest(RequestType requestType, SplitPaymentBookingRequestData requestData)
            : base(requestType, "Booking", null, HttpMethod.Post, "GetSplitPaymentBookingDetails")
        {
            this.RequestObject = requestData;
        }

        public GetSplitPaymentBookingDetailsRequest(RequestType requestType, GetSplitPaymentBookingDetailsRequestData requestData)
            : base(requestType, "Booking", null, HttpMethod.Post, "GetSplitPaymentBookingDetails")
        {
            this.RequestObject = requestData;
        }
    }

    public class GetSplitPaymentBookingDetailsResponse : WebAPIResponse
    {
        public GetSplitPaymentBookingDetailsResponse(string responseJson)
            : base(responseJson)
        {
            // The reply type does not depend on which constructor built the request.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<SplitPaymentBookingResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
