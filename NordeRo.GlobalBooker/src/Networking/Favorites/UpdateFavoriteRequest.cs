/*
 * Posts FavoriteRequestData to Favorites/UpdateFavorite. The reply is read as a
 * DataStampedResponse wrapping the list of FavoriteLocation, with its header.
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
    /// Changes a favourite place, found by its Identifier; answers the favourites list.
    /// </summary>
    public class UpdateFavoriteRequest : WebAPIRequest
    {
        /// <summary>
        /// Uses the same data type as AddFavoriteRequest, so a body built for adding can be posted
        /// here. The action name alone makes the server change rather than add.
        /// </summary>
        public UpdateFavoriteRequest(RequestType requestType, FavoriteRequestData requestData)
            : base(requestType, "Favorites", null, HttpMethod.Post, "UpdateFavorite")
        {
            this.RequestObject = requestData;
        }
    }

    public class UpdateFavoriteResponse : WebAPIResponse
    {
        public UpdateFavoriteResponse(string responseJson)
            : base(responseJson)
        {
            // The whole list comes back, so the caller need not patch its own copy.
            var replyDataObj = JsonConvert.DeserializeObject<AppResponse<DataStampedResponse<List<FavoriteLocation>>>>(responseJson);
            this.Response = replyDataObj.Data;
            this.Header = replyDataObj.Header;
        }
    }
}
