namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Data of DeleteFavoriteRequest.
    /// </summary>
    public class DeleteFavoriteRequestData
    {
        public string Identifier { get; set; }
    }
}
