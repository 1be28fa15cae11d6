/*
 * Carries only the promo code that is to be checked.
 */
namespace NordeRo.GlobalBooker.RequestData
{
    public class VerifyPromoCodeRequestData
    {
        public string PromoCode { get; set; }
    }
}
