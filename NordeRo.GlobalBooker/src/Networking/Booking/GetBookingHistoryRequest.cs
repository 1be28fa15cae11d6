/*
 * Sends a BookingHistoryRequest by POST to the Booking controller's GetBookingHistory action, on
 * the host chosen by requestType, and turns the JSON reply into a list of Models.Booking plus the
 * reply header.
 */
using NordeRo.GlobalBooker.Models;
using System.Collections.Generic;
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Booking
{
    public class GetBookingHistoryRequest : WebAPIRequest
    {
        /// <summary>
        /// Leaves the path segment null, so the action name alone picks the endpoint, and the whole
        /// query travels as RequestObject.
        /// </summary>
        public GetBookingHistoryRequest(RequestType requestType, BookingHistoryRequest requestData)
            : base(requestType, "Booking", null, HttpMethod.Post, "GetBookingHistory")
        {
            this.RequestObject = requestData;
        }
    }

    public class GetBookingHistoryResponse : WebAPIResponse
    {
        public GetBookingHistoryResponse(string responseJson)
            : base(responseJson)
        {
            // The constructor body runs after the base constructor has run, so these two
            // assignments replace anything it set. An empty reply body makes DeserializeObject
            // return null, and the next line then throws.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<List<Models.Booking>>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
