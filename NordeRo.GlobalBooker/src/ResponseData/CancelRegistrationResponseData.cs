/*
 * Reports with a single flag whether the registration was cancelled.
 */
namespace NordeRo.GlobalBooker.ResponseData
{
    public class CancelRegistrationResponseData
    {
        public bool Cancelled { get; set; }
    }
}
