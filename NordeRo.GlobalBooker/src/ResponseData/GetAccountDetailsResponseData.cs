/*
 * Returns the business account details in a single AccountDetails value.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    public class GetAccountDetailsResponseData
    {
        public AccountDetails Account { get; set; }
    }
}
