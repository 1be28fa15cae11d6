/*
 * Stores a campaign's details twice, once for home and once for roaming, each as a JSON string
 * with its own data stamp, in an object Realm persists. The ignored HomeDetails and RoamingDetails
 * properties parse that JSON on every read. The constructor and Update fill only the side picked
 * by isHome, and only when the response's InSync is No. Update also wraps its writes in a write
 * transaction on the supplied realm.
 */
using NordeRo.GlobalBooker.ResponseData;
using Newtonsoft.Json;
using Realms;

namespace NordeRo.GlobalBooker.Models
{
    [PreserveAttribute(AllMembers = true)]
    public class PromotionCampaign : RealmObject
    {
        /// <summary>
        /// Realm does not store this property. Each get parses the JSON again, so edits to the
        /// returned object are never saved. Blank JSON yields a default object with
        /// PromotionAdsEnabled false.
        /// </summary>
        [Ignored]
        public PromotionCampaignDetails HomeDetails
        {
            get
            {
                return string.IsNullOrWhiteSpace(HomePromotionCampaignDetailsJson) ? new PromotionCampaignDetails() : JsonConvert.DeserializeObject<PromotionCampaignDetails>(HomePromotionCampaignDetailsJson);
            }
        }

        /// <summary>
        /// This is the persisted form behind HomeDetails.
        /// </summary>
        [PreserveAttribute]
        public string HomePromotionCampaignDetailsJson { get; set; }
        /// <summary>
        /// Copied from the response's DataStamp and kept apart from RoamingDataStamp, so each side
        /// syncs on its own.
        /// </summary>
        [PreserveAttribute]
        public string HomeDataStamp { get; set; }
        
        [Ignored]
        public PromotionCampaignDetails RoamingDetails
        {
            get
            {
                return string.IsNullOrWhiteSpace(RoamingPromotionCampaignDetailsJson) ? new PromotionCampaignDetails() : JsonConvert.DeserializeObject<PromotionCampaignDetails>(RoamingPromotionCampaignDetailsJson);
            }
        }

        [PreserveAttribute]
        public string RoamingPromotionCampaignDetailsJson { get; set; }
        [PreserveAttribute]
        public string RoamingDataStamp { get; set; }
        /// <summary>
        /// Realm creates stored objects through this parameterless constructor.
        /// </summary>
        [PreserveAttribute]
        public PromotionCampaign() { }
        /// <summary>
        /// If InSync is anything other than No, every field stays null and both detail properties
        /// return default objects.
        /// </summary>
        public PromotionCampaign(DataStampedResponse<PromotionCampaignDetails> promotionCampaignDetails, bool isHome)
        {
            if (promotionCampaignDetails.InSync == DataStampedResponse<PromotionCampaignDetails>.InSyncCode.No)
            {
                if (isHome)
                {
                    // String.Clone returns the same instance, and the as-cast turns the object
                    // result back into a string.
                    HomeDataStamp = promotionCampaignDetails.DataStamp?.Clone() as string;
                    HomePromotionCampaignDetailsJson = JsonConvert.SerializeObject(promotionCampaignDetails?.Data);
                }
                else
                {
                    RoamingDataStamp = promotionCampaignDetails.DataStamp?.Clone() as string;
                    RoamingPromotionCampaignDetailsJson = JsonConvert.SerializeObject(promotionCampaignDetails?.Data);
                }
            }
        }

        /// <summary>
        /// Properties of a managed Realm object can only be set inside a write transaction, which
        /// is why the assignments sit in BeginWrite.
        /// </summary>
        public void Update(DataStampedResponse<PromotionCampaignDetails> promotionCampaignDetails, Realm realm, bool isHome)
        {
            if (promotionCampaignDetails.InSync == DataStampedResponse<PromotionCampaignDetails>.InSyncCode.No)
            {
                using (var trans = realm.BeginWrite())
                {
                    if (isHome)
                    {
                        HomeDataStamp = promotionCampaignDetails.DataStamp?.Clone() as string;
                        HomePromotionCampaignDetailsJson = JsonConvert.SerializeObject(promotionCampaignDetails?.Data);
                    }
                    else
                    {
                        RoamingDataStamp = promotionCampaignDetails.DataStamp?.Clone() as string;
                        RoamingPromotionCampaignDetailsJson = JsonConvert.SerializeObject(promotionCampaignDetails?.Data);
                    }
                    
                    // Leaving the using block without Commit discards the assignments.
                    trans.Commit();
                }
            }
        }
    }

    /// <summary>
    /// These property names become the JSON keys. Renaming one means JSON already stored no longer
    /// fills it.
    /// </summary>
    public class PromotionCampaignDetails
    {
        public bool PromotionAdsEnabled { get; set; }
        public string PromotionCampaignHeading { get; set; }
        public string PromotionCampaignBody { get; set; }
        public string PromotionCampaignURL { get; set; }
    }
}
