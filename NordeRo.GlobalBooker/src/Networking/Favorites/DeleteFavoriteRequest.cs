/*
 * Posts DeleteFavoriteRequestData to Favorites/DeleteFavorite. The reply is read as a
 * DataStampedResponse around the list of FavoriteLocation, plus the header.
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
    /// Removes a favourite place by its Identifier; answers the favourites list.
    /// </summary>
    public class DeleteFavoriteRequest : WebAPIRequest
    {
        /// <summary>
        /// Takes DeleteFavoriteRequestData, not the FavoriteRequestData used by add and update. The
        /// body is the only carrier of which favourite to remove.
        /// </summary>
        public DeleteFavoriteRequest(RequestType requestType, DeleteFavoriteRequestData requestData)
            : base(requestType, "Favorites", null, HttpMethod.Post, "DeleteFavorite")
        {
            this.RequestObject = requestData;
        }
    }

    public class DeleteFavoriteResponse : WebAPIResponse
    {
        public DeleteFavoriteResponse(string responseJson)
            : base(responseJson)
        {
            // The same type is read by the add, update and get responses, so a deletion's reply
            // can replace the list any of them produced.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<DataStampedResponse<List<FavoriteLocation>>>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
