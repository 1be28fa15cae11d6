/*
 * Returns a single message text, unlike the empty change-password reply.
 */
namespace NordeRo.GlobalBooker.ResponseData
{
    public class SendForgottenPasswordEmailResponseData
    {
        public string Message { get; set; }
    }
}
