/*
 * Posts ChangeDefaultsRequestData to Customer/ChangeDefaults and reads the reply as
 * BookingDefaultsResponseData with its header.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Customer
{
    /// <summary>
    /// Stores new booking defaults (and, at home, the business account) for the customer.
    /// </summary>
    public class ChangeDefaultsRequest : WebAPIRequest
    {
        /// <summary>
        /// The new defaults travel only in the body. The host comes from requestType.
        /// </summary>
        public ChangeDefaultsRequest(RequestType requestType, ChangeDefaultsRequestData requestData)
            : base(requestType, "Customer", null, HttpMethod.Post, "ChangeDefaults")
        {
            this.RequestObject = requestData;
        }
    }

    public class ChangeDefaultsResponse : WebAPIResponse
    {
        public ChangeDefaultsResponse(string responseJson)
            : base(responseJson)
        {
            // Uses the same data type that GetBookingDefaultsResponse reads, so code that shows
            // fetched defaults can also take the defaults stored here.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<BookingDefaultsResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
