/*
 * Sends the new booking defaults together with the account details.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Data of ChangeDefaultsRequest.
    /// </summary>
    public class ChangeDefaultsRequestData
    {
        public CustomerBookingDefaults BookingDefaults { get; set; }
        public AccountDetails Account { get; set; }
    }
}
