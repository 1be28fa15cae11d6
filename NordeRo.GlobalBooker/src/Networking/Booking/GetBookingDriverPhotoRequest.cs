using NordeRo.GlobalBooker.RequestData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Booking
{
    /// <summary>
    /// The reply is the photo's bytes, not JSON, so the request is sent with IsImageResponse.
    /// </summary>
    public class GetBookingDriverPhotoRequest : WebAPIRequest
    {
        public GetBookingDriverPhotoRequest(RequestType requestType, GetBookingDriverPhotoRequestData requestData)
            : base(requestType, "Booking", null, HttpMethod.Post, "GetBookingDriverPhoto")
        {
            this.RequestObject = requestData;
        }
    }

    public class GetBookingDriverPhotoResponse : WebAPIResponse
    {
        public GetBookingDriverPhotoResponse(byte[] responseBytes)
            : base(responseBytes)
        {
            this.Response = responseBytes;
        }
    }
}
