/*
 * Posts TrackLorlaZaLiveBookingPhoneNumberRequestData to the Booking controller's
 * TrackLorlaZaLiveBookingPhoneNumbers action. From the reply it keeps a MessageResponse and the
 * header.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Booking
{
    public class TrackLorlaZaLiveBookingPhoneNumbersRequest : WebAPIRequest
    {
        /// <summary>
        /// The data type's name ends in singular "PhoneNumber", while the class and action end in
        /// "PhoneNumbers". Search for both forms when renaming.
        /// </summary>
        public TrackLorlaZaLiveBookingPhoneNumbersRequest(RequestType requestType, TrackLorlaZaLiveBookingPhoneNumberRequestData requestData)
            : base(requestType, "Booking", null, HttpMethod.Post, "TrackLorlaZaLiveBookingPhoneNumbers")
        {
            this.RequestObject = requestData;
        }
    }

    public class TrackLorlaZaLiveBookingPhoneNumbersResponse : WebAPIResponse
    {
        public TrackLorlaZaLiveBookingPhoneNumbersResponse(string responseJson)
            : base(responseJson)
        {
            // Only a message comes back, with no data about the tracked numbers.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<MessageResponse>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
