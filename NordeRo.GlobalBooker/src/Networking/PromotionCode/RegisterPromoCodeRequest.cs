/*
 * Request and response types for registering a promo code, each with only an empty constructor.
 */
namespace NordeRo.GlobalBooker.Networking.PromotionCode
{
    public class RegisterPromoCodeRequest
    {
        public RegisterPromoCodeRequest()
        {
        }
    }

    public class RegisterPromoCodeResponse
    {
        public RegisterPromoCodeResponse()
        {
        }
    }
}
