using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Data of AddCreditCardRequest: the card registration and its encrypted display details.
    /// </summary>
    public class AddCreditCardRequestData
    {
        public CreditCardRegistration Card { get; set; }
        public CreditCardDetails CardDetails { get; set; }
    }
}
