/*
 * Carries the account details to authenticate, supplied through the constructor.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    public class AuthenticateAccountRequestData
    {
        public AccountDetails Account { get; set; }

        public AuthenticateAccountRequestData(AccountDetails account)
        {
            Account = account;
        }
    }
}
