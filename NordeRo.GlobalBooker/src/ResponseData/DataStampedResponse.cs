namespace NordeRo.GlobalBooker.ResponseData
{
    /// <summary>
    /// A cached section: the server answers InSync Yes when the stamp the app sent is current, or No
    /// with the new stamp and data.
    /// </summary>
    public class DataStampedResponse<T>
    {
        public enum InSyncCode
        {
            No,
            Yes
        }

        public InSyncCode InSync { get; set; }
        public string DataStamp { get; set; }
        public T Data { get; set; }
    }
}
