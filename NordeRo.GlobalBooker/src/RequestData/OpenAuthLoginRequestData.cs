/*
 * Carries customer details and a promo code for a login; unlike RegisterCustomerRequestData, it
 * has no password.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    public class OpenAuthLoginRequestData
    {
        public CustomerDetailsMain Customer { get; set; }
        public string PromoCode { get; set; }
    }
}
