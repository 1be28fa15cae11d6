/*
 * Posts TripRatingRequestData to Booking/RateTrip and keeps only a MessageResponse and the header
 * from the reply.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Booking
{
    public class RateTripRequest : WebAPIRequest
    {
        /// <summary>
        /// The host comes from requestType. Controller, method and action are fixed.
        /// </summary>
        public RateTripRequest(RequestType requestType, TripRatingRequestData requestData)
            : base(requestType, "Booking", null, HttpMethod.Post, "RateTrip")
        {
            this.RequestObject = requestData;
        }
    }

    public class RateTripResponse : WebAPIResponse
    {
        public RateTripResponse(string responseJson)
            : base(responseJson)
        {
            // A plain message is expected back, with no booking data, so nothing about the rated
            // trip is returned here.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<MessageResponse>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
