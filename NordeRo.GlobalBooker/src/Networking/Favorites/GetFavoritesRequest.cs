/*
 * Posts a DataStampedRequest to Favorites/GetFavorites. The JSON reply is unwrapped into a
 * DataStampedResponse wrapping the list of FavoriteLocation, plus the header.
 */
using NordeRo.GlobalBooker.RequestData;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.ResponseData;
using NordeRo.GlobalBooker.Models;
using System.Collections.Generic;
using System.Net.Http;

namespace NordeRo.GlobalBooker.Networking.Favorites
{
    /// <summary>
    /// Asks for the customer's favourite places on the home or roaming host.
    /// </summary>
    public class GetFavoritesRequest : WebAPIRequest
    {
        /// <summary>
        /// Sends a DataStampedRequest rather than a favourites-specific type, so this class has no
        /// favourites data of its own to send.
        /// </summary>
        public GetFavoritesRequest(RequestType requestType, DataStampedRequest requestData)
            : base(requestType, "Favorites", null, HttpMethod.Post, "GetFavorites")
        {
            this.RequestObject = requestData;
        }
    }

    public class GetFavoritesResponse : WebAPIResponse
    {
        public GetFavoritesResponse(string responseJson)
            : base(responseJson)
        {
            // Uses the same envelope type as the add, update and delete responses, so the lists
            // they return are interchangeable.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<DataStampedResponse<List<FavoriteLocation>>>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
