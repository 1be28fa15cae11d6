/*
 * Carries the new customer's details, the password to set and a promo code as one registration.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    public class RegisterCustomerRequestData
    {
        public CustomerDetailsMain Customer { get; set; }
        public string Password { get; set; }
        public string PromoCode { get; set; }
    }
}
