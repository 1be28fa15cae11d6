/*
 * Names the email address and the VerificationType of the verification text to send again.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    public class ResendVerificationRequestData
    {
        public string Email { get; set; }
        public VerificationType Type { get; set; }
    }
}
