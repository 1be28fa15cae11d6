namespace NordeRo.GlobalBooker.ResponseData
{
    /// <summary>
    /// ErrorCode holds a WebAPIResultCode value; Messages are texts for the user.
    /// </summary>
    public class ResponseHeader
    {
        public int ErrorCode { get; set; }
        public string ErrorText { get; set; }
        public string[] Messages { get; set; }
    }
}
