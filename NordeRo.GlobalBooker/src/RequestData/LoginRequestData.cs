/*
 * Carries the user name and password for a password login, both as plain strings.
 */
namespace NordeRo.GlobalBooker.RequestData
{
    public class LoginRequestData
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
