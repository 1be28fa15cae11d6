namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// A card as the payment gateway keeps it (CreditCardRegistration.CardObject).
    /// </summary>
    public class GatewayCardObject
    {
        public int TokenID { get; set; }
    }
}
