/*
 * Email and user id of the registration to cancel.
 */
namespace NordeRo.GlobalBooker.RequestData
{
    public class CancelRegistrationRequestData
    {
        public string Email { get; set; }
        public string UserID { get; set; }
    }
}
