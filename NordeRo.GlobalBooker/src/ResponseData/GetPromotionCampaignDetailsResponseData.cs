/*
 * Returns the campaign as a stamped section matched to the DataStamp the request sent.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    public class GetPromotionCampaignDetailsResponseData
    {
        public DataStampedResponse<PromotionCampaignDetails> PromotionCampaign { get; set; }
    }
}
