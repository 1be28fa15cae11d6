namespace NordeRo.GlobalBooker.ResponseData
{
    /// <summary>
    /// The answer to a split-payment decision: the booking's status and a message for the user.
    /// </summary>
    public class UpdateSplitBookingResponseData : UpdateBookingResponseData
    {
        public string Message { get; set; }
    }
}
