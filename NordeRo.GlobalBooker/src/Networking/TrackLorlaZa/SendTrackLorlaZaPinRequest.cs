/*
 * Request and reply for having the server text a number its PIN. Unlike the other TrackLorlaZa
 * calls, the reply is TrackLorlaZaPinResponseData, not the contact list.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.TrackLorlaZa
{
    /// <summary>
    /// Asks the server to text the PIN of a following number to that number.
    /// </summary>
    public class SendTrackLorlaZaPinRequest : WebAPIRequest
    {
        /// <summary>
        /// requestType picks the home or roaming server; requestData goes into RequestObject.
        /// </summary>
        public SendTrackLorlaZaPinRequest(RequestType requestType, SendTrackLorlaZaPinRequestData requestData)
            : base(requestType, "TrackLorlaZa", null, HttpMethod.Post, "SendPin")
        {
            this.RequestObject = requestData;
        }
    }

    public class SendTrackLorlaZaPinResponse : WebAPIResponse
    {
        public SendTrackLorlaZaPinResponse(string responseJson)
            : base(responseJson)
        {
            // The Data and Header of the parsed AppResponse become this reply's Response and
            // Header.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<TrackLorlaZaPinResponseData>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
