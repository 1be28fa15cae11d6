/*
 * Carries only the email address that the forgotten-password message is sent to.
 */
namespace NordeRo.GlobalBooker.RequestData
{
    public class SendForgottenPasswordEmailRequestData
    {
        public string Email { get; set; }
    }
}
