namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Data of GetAddressForPlaceIDRequest.
    /// </summary>
    public class PlaceIDRequestData
    {
        public string PlaceID { get; set; }
    }
}
