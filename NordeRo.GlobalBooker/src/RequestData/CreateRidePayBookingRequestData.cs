using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// A pay-in-car booking: either the car, card and promo code, or an account's order and stored card.
    /// </summary>
    public class CreateRidePayBookingRequestData
    {
        public string CarInfo { get; set; }
        public CreditCardRegistration Card { get; set; }
        public string PromoCode { get; set; }
        public string AccountId { get; set; }
        public int OrderID { get; set; }
        public int CardID { get; set; }
    }
}
