namespace NordeRo.GlobalBooker.ResponseData
{
    /// <summary>
    /// Reply of SendTrackLorlaZaPinRequest: a message for the customer.
    /// </summary>
    public class TrackLorlaZaPinResponseData
    {
        public string Message { get; set; }
    }
}
