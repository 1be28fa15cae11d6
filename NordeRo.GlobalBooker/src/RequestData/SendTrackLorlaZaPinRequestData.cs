namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Data of SendTrackLorlaZaPinRequest.
    /// </summary>
    public class SendTrackLorlaZaPinRequestData
    {
        public int ID { get; set; }
    }
}
