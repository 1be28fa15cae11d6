/*
 * Posts CreateRidePayBookingRequestData to "CreateRidePayBooking" in the "Booking" group. The
 * reply is read as AppResponse<CreateRidePayBookingResponseData> and split into Header and
 * Response.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Booking
{
    public class CreateRidePayBookingRequest : WebAPIRequest
    {
        public CreateRidePayBookingRequest(RequestType requestType, CreateRidePayBookingRequestData requestData)
            : base(requestType, "Booking", null, HttpMethod.Post, "CreateRidePayBooking")
        {
            this.RequestObject = requestData;
        }
    }

    public class CreateRidePayBookingResponse : WebAPIResponse
    {
        public CreateRidePayBookingResponse(string responseJson)
            : base(responseJson)
        {
            // The base constructor has already run with the same JSON string before this
            // deserialization; invalid JSON throws here.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<CreateRidePayBookingResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
