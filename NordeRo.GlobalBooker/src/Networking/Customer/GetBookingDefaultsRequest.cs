using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Customer
{
    /// <summary>
    /// Asks for the customer's booking defaults on the home or roaming host; nothing is sent in Data.
    /// </summary>
    public class GetBookingDefaultsRequest : WebAPIRequest
    {
        public GetBookingDefaultsRequest(RequestType requestType)
            : base(requestType, "Customer", null, HttpMethod.Post, "GetBookingDefaults")
        {
        }
    }

    public class GetBookingDefaultsResponse : WebAPIResponse
    {
        public GetBookingDefaultsResponse(string responseJson)
            : base(responseJson)
        {
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<BookingDefaultsResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
