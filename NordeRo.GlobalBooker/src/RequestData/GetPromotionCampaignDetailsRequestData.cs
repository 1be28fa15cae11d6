/*
 * Sends the stamp of the campaign held and the location the campaign is wanted for.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    public class GetPromotionCampaignDetailsRequestData
    {
        public string DataStamp { get; set; }
        public GEOLocation GEOLocation { get; set; }
    }
}
