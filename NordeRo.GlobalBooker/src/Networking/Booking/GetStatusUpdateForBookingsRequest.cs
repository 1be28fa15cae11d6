/*
 * Asks for the status of several bookings in one POST. A list of BookingIdentifier goes to
 * Booking/GetStatusUpdateForBookings, and a list of BookingStatus comes back with the header.
 */
using NordeRo.GlobalBooker.Models;
using System.Collections.Generic;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Booking
{
    public class GetStatusUpdateForBookingsRequest : WebAPIRequest
    {
        /// <summary>
        /// The list itself is the request body. An empty or null list is stored as given, with no
        /// check here.
        /// </summary>
        public GetStatusUpdateForBookingsRequest(RequestType requestType, List<BookingIdentifier> requestData)
            : base(requestType, "Booking", null, HttpMethod.Post, "GetStatusUpdateForBookings")
        {
            this.RequestObject = requestData;
        }
    }

    public class GetStatusUpdateForBookingsResponse : WebAPIResponse
    {
        public GetStatusUpdateForBookingsResponse(string responseJson)
            : base(responseJson)
        {
            // The returned statuses are not matched back to the sent identifiers here.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<List<BookingStatus>>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
