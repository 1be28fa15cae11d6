/*
 * Sends the verification text the customer entered, with their email, the verification type and
 * the device, to verify the customer.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    public class VerifyCustomerRequestData
    {
        public string Email { get; set; }
        public VerificationType Type { get; set; }
        public string EnteredVerificationText { get; set; }
        public DeviceIdentifier Device { get; set; }
    }
}
