/*
 * Request and reply for removing one following number. The reply is again the whole data-stamped
 * contact list, not just the removed entry.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using NordeRo.GlobalBooker.Models;
using System.Collections.Generic;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.TrackLorlaZa
{
    /// <summary>
    /// Removes one following number; the PIN given must be the one of that number. Answers the contact list.
    /// </summary>
    public class RemoveTrackLorlaZaContactRequest : WebAPIRequest
    {
        /// <summary>
        /// requestType picks the home or roaming server; requestData is kept in RequestObject.
        /// </summary>
        public RemoveTrackLorlaZaContactRequest(RequestType requestType, RemoveTrackLorlaZaContactRequestData requestData)
            : base(requestType, "TrackLorlaZa", null, HttpMethod.Post, "RemoveContact")
        {
            this.RequestObject = requestData;
        }
    }

    public class RemoveTrackLorlaZaContactResponse : WebAPIResponse
    {
        public RemoveTrackLorlaZaContactResponse(string responseJson)
            : base(responseJson)
        {
            // Reads the full JSON as AppResponse and keeps its Data and Header.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<DataStampedResponse<List<TrackLorlaZaData>>>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
