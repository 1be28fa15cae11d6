/*
 * Carries only the split-payment token, with no Device as the details request has.
 */
namespace NordeRo.GlobalBooker.RequestData
{
    public class SplitPaymentBookingRequestData
    {
        public string Token { get; set; }
    }
}
