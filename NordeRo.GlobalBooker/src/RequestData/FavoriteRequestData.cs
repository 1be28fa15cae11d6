using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Data of AddFavoriteRequest and UpdateFavoriteRequest.
    /// </summary>
    public class FavoriteRequestData
    {
        public FavoriteLocation Favorite { get; set; }
    }
}
