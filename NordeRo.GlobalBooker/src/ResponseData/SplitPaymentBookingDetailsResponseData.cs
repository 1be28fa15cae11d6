namespace NordeRo.GlobalBooker.ResponseData
{
    /// <summary>
    /// Base of the split-payment booking lookup reply.
    /// </summary>
    public class SplitPaymentBookingDetailsResponseData
    {
    }
}
