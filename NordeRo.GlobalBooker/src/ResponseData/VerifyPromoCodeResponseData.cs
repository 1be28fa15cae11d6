/*
 * Holds only a message, the result text of a promo code check.
 */
namespace NordeRo.GlobalBooker.ResponseData
{
    public class VerifyPromoCodeResponseData
    {
        public string Message { get; set; }
    }
}
