/*
 * Sets a split-payment request's status by token, also sending the device and the booking details
 * as serialized text in BookingDetailsJson.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    public class UpdateSplitPaymentRequestData
    {
        public string Token { get; set; }
        public SplitPaymentRequestStatusType Status { get; set; }
        public DeviceIdentifier Device { get; set; }
        public string BookingDetailsJson { get; set; }
    }
}
