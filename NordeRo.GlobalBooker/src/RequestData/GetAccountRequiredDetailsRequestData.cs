/*
 * Wraps a single account; the only constructor takes it, so every instance starts with whatever
 * account the caller passed, even null.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    public class GetAccountRequiredDetailsRequestData
    {
        public AccountDetails Account { get; set; }

        public GetAccountRequiredDetailsRequestData(AccountDetails account)
        {
            Account = account;
        }
    }
}
