/*
 * Sets the status of the split-payment request a token names, sending no device or booking data.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    public class UpdateSplitBookingRequestData
    {
        public string Token { get; set; }
        public SplitPaymentRequestStatusType SplitPaymentRequestStatus { get; set; }
    }
}
