/*
 * Carries a username with its current password and the new password to set in its place.
 */
namespace NordeRo.GlobalBooker.RequestData
{
    public class ChangePasswordRequestData
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string NewPassword { get; set; }
    }
}
