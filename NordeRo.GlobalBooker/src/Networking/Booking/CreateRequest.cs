/*
 * Posts CreateBookingRequestData to "Create" in the "Booking" group, then unpacks the reply
 * envelope into Header and a CreateBookingResponseData.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Booking
{
    public class CreateRequest : WebAPIRequest
    {
        public CreateRequest(RequestType requestType, CreateBookingRequestData requestData)
            : base(requestType, "Booking", null, HttpMethod.Post, "Create")
        {
            // RequestObject is assigned only after the base constructor has run with the call's
            // group, method and name.
            this.RequestObject = requestData;
        }
    }

    public class CreateResponse : WebAPIResponse
    {
        public CreateResponse(string responseJson)
            : base(responseJson)
        {
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<CreateBookingResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
