using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    /// <summary>
    /// Reply of UpdateAccountDetailsRequest: the account as stored.
    /// </summary>
    public class UpdateAccountDetailsResponseData
    {
        public AccountDetails Account { get; set; }
    }
}
