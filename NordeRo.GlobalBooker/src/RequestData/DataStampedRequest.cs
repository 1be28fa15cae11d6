namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Asks for a cached section; the reply says whether DataStamp is still current.
    /// </summary>
    public class DataStampedRequest
    {
        public string DataStamp { get; set; }
    }
}
