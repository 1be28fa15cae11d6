namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// State of one invitation to share a fare.
    /// </summary>
    public enum SplitPaymentRequestStatusType
    {
        Unknown,
        Accepted,
        Rejected,
        StatusUpdate
    }
}
