/*
 * Posts CancelBookingRequestData to "Cancel" in the "Booking" group, then reads the reply as
 * AppResponse<CancelBookingResponseData> and keeps its Header and Data.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Booking
{
    public class CancelRequest : WebAPIRequest
    {
        public CancelRequest(RequestType requestType, CancelBookingRequestData requestData)
            : base(requestType, "Booking", null, HttpMethod.Post, "Cancel")
        {
            this.RequestObject = requestData;
        }
    }

    public class CancelResponse : WebAPIResponse
    {
        public CancelResponse(string responseJson)
            : base(responseJson)
        {
            // Malformed JSON throws here, so neither Response nor Header is set.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<CancelBookingResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
