/*
 * Request and reply for adding following numbers: the request is POSTed with its contacts data,
 * and the reply JSON is read as a data-stamped list of TrackLorlaZaData.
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
    /// Adds numbers that may follow the customer's rides, guarded by a PIN; answers the contact list.
    /// </summary>
    public class AddTrackLorlaZaContactsRequest : WebAPIRequest
    {
        /// <summary>
        /// requestData is kept in RequestObject; requestType chooses the home or roaming server.
        /// </summary>
        public AddTrackLorlaZaContactsRequest(RequestType requestType, TrackLorlaZaContactsRequestData requestData)
            : base(requestType, "TrackLorlaZa", null, HttpMethod.Post, "AddContacts")
        {
            this.RequestObject = requestData;
        }
    }

    public class AddTrackLorlaZaContactsResponse : WebAPIResponse
    {
        public AddTrackLorlaZaContactsResponse(string responseJson)
            : base(responseJson)
        {
            // Same reply shape as the GetContacts and RemoveContact replies: a data stamp around
            // the whole contact list.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<DataStampedResponse<List<TrackLorlaZaData>>>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
