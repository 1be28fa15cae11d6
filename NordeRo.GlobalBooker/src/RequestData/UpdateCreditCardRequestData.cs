using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Data of UpdateCreditCardRequest: the registered card as it should be stored.
    /// </summary>
    public class UpdateCreditCardRequestData
    {
        public CreditCardRegistration Card { get; set; }
    }
}
