/*
 * Reports with a single flag whether the account was authenticated.
 */
namespace NordeRo.GlobalBooker.ResponseData
{
    public class AuthenticateAccountResponseData
    {
        public bool Authenticated { get; set; }
    }
}
