/*
 * Sends UpdateBookingRequestData to Booking/Update and unwraps the reply into
 * UpdateBookingResponseData. UpdateSplitPaymentResponse derives from UpdateResponse, so this
 * constructor also runs for split-payment replies.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Booking
{
    public class UpdateRequest : WebAPIRequest
    {
        public UpdateRequest(RequestType requestType, UpdateBookingRequestData requestData)
            : base(requestType, "Booking", null, HttpMethod.Post, "Update")
        {
            this.RequestObject = requestData;
        }
    }

    public class UpdateResponse : WebAPIResponse
    {
        public UpdateResponse(string responseJson)
            : base(responseJson)
        {
            // Because it also runs for each UpdateSplitPaymentResponse, a split reply must
            // deserialize as UpdateBookingResponseData without throwing before the subclass
            // replaces Response and Header.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<UpdateBookingResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
