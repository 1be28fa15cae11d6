/*
 * Request and reply for reading the following numbers. The request carries only a
 * DataStampedRequest, and the reply is the data-stamped contact list.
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
    /// Asks for the numbers that may follow the customer's rides.
    /// </summary>
    public class GetTrackLorlaZaContactsRequest : WebAPIRequest
    {
        /// <summary>
        /// requestType picks the home or roaming server, as listed in RequestType.
        /// </summary>
        public GetTrackLorlaZaContactsRequest(RequestType requestType, DataStampedRequest requestData)
            : base(requestType, "TrackLorlaZa", null, HttpMethod.Post, "GetContacts")
        {
            this.RequestObject = requestData;
        }
    }

    public class GetTrackLorlaZaContactsResponse : WebAPIResponse
    {
        public GetTrackLorlaZaContactsResponse(string responseJson)
            : base(responseJson)
        {
            // Data goes to the base's Response and Header to its Header; a reply that parses to
            // null makes these reads throw.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<DataStampedResponse<List<TrackLorlaZaData>>>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
