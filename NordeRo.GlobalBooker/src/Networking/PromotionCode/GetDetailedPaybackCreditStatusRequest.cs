/*
 * A request type and a response type for detailed payback credit status, each holding only a
 * parameterless constructor and no data.
 */
namespace NordeRo.GlobalBooker.Networking.PromotionCode
{
    public class GetDetailedPaybackCreditStatusRequest
    {
        public GetDetailedPaybackCreditStatusRequest()
        {
        }
    }

    public class GetDetailedPaybackCreditStatusResponse
    {
        public GetDetailedPaybackCreditStatusResponse()
        {
        }
    }
}
