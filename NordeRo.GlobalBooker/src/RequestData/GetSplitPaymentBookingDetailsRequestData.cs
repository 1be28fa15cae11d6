/*
 * Pairs a split-payment token with the device asking for the shared booking's details.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    public class GetSplitPaymentBookingDetailsRequestData
    {
        public string Token { get; set; }
        public DeviceIdentifier Device { get; set; }
    }
}
