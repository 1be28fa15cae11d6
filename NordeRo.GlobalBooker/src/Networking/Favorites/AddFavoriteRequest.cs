/*
 * Posts FavoriteRequestData to Favorites/AddFavorite. The reply is a DataStampedResponse wrapping
 * the list of FavoriteLocation, the same shape that every favourites call in this folder answers.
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
    /// Adds a favourite place; answers the favourites list.
    /// </summary>
    public class AddFavoriteRequest : WebAPIRequest
    {
        /// <summary>
        /// Takes the same FavoriteRequestData as UpdateFavoriteRequest. Only the action name tells
        /// the server to add rather than change.
        /// </summary>
        public AddFavoriteRequest(RequestType requestType, FavoriteRequestData requestData)
            : base(requestType, "Favorites", null, HttpMethod.Post, "AddFavorite")
        {
            this.RequestObject = requestData;
        }
    }

    public class AddFavoriteResponse : WebAPIResponse
    {
        public AddFavoriteResponse(string responseJson)
            : base(responseJson)
        {
            // Uses the same envelope type as GetFavorites, so one code path can read the list
            // after any favourites call.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<DataStampedResponse<List<FavoriteLocation>>>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
