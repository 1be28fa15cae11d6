/*
 * Carries the account details to save; Account is the only value sent.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Data of UpdateAccountDetailsRequest.
    /// </summary>
    public class UpdateAccountDetailsRequestData
    {
        public AccountDetails Account { get; set; }
    }
}
