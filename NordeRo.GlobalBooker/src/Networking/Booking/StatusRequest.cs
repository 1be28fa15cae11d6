/*
 * Asks for a single booking's status and unwraps the JSON reply into a BookingStatus and header.
 * Unlike its siblings, this request sets no RequestObject.
 */
using NordeRo.GlobalBooker.Models;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Booking
{
    /// <summary>
    /// Asks for one booking's status; its identifier goes in the path, e.g. "g1/api/Booking/42/Status".
    /// </summary>
    public class StatusRequest : WebAPIRequest
    {
        /// <summary>
        /// Passes bookingIdentifier as the third base argument, which every other request here
        /// leaves null. A null or empty identifier is passed on unchecked.
        /// </summary>
        public StatusRequest(RequestType requestType, string bookingIdentifier)
            : base(requestType, "Booking", bookingIdentifier, HttpMethod.Post, "Status")
        {
        }
    }

    public class StatusResponse : WebAPIResponse
    {
        public StatusResponse(string responseJson)
            : base(responseJson)
        {
            // Uses the same envelope type as SplitPaymentsResponse.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<BookingStatus>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
