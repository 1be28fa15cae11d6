/*
 * Caches the home and roaming provider lists from a service-provider-details response as
 * Realm-stored JSON strings, each paired with the data stamp it arrived with. The constructor and
 * Update share one rule: a response is stored only when its InSync code is No. The isHome flag
 * picks which of the two slots is written, and the other slot is left alone. The list properties
 * are not stored by Realm and rebuild their lists from the JSON on each read.
 */
using System.Collections.Generic;
using NordeRo.GlobalBooker.ResponseData;
using Newtonsoft.Json;
using Realms;

namespace NordeRo.GlobalBooker.Models
{
    [Preserve(AllMembers = true)]
    public class ServiceProviderDetail : RealmObject
    {
        [Preserve]
        public ServiceProviderDetail() { }

        /// <summary>
        /// Builds an unmanaged object. If the response is missing or not marked out of sync, every
        /// field stays null.
        /// </summary>
        public ServiceProviderDetail(GetServiceProviderDetailsResponseData responseData, bool isHome)
        {
            if (responseData?.ServiceProviders?.InSync == DataStampedResponse<List<ServiceProviderDetails>>.InSyncCode.No)
            {
                if (isHome)
                {
                    HomeDataStamp = responseData?.ServiceProviders?.DataStamp?.Clone() as string;
                    HomeServiceProvidersJson = JsonConvert.SerializeObject(responseData?.ServiceProviders?.Data);
                }
                else
                {
                    RoamingDataStamp = responseData?.ServiceProviders?.DataStamp?.Clone() as string;
                    RoamingServiceProvidersJson = JsonConvert.SerializeObject(responseData?.ServiceProviders?.Data);
                }
            }            
        }
        
        [Preserve]
        public string HomeDataStamp { get; set; }
        
        /// <summary>
        /// Ignored by Realm. It deserializes HomeServiceProvidersJson afresh on every read, so
        /// edits to the returned list are not saved, and an empty or whitespace string yields an
        /// empty list.
        /// </summary>
        [Ignored]
        public IList<ServiceProviderDetails> HomeServiceProviders
        {
            get => string.IsNullOrWhiteSpace(HomeServiceProvidersJson)
                ? new List<ServiceProviderDetails>()
                : JsonConvert.DeserializeObject<ServiceProviderDetails[]>(HomeServiceProvidersJson);
        }
        
        [Preserve]
        public string HomeServiceProvidersJson { get; set; }
        
        [Preserve]
        public string RoamingDataStamp { get; set; }
        
        [Ignored]
        public IList<ServiceProviderDetails> RoamingServiceProviders
        {
            get => string.IsNullOrWhiteSpace(RoamingServiceProvidersJson)
                ? new List<ServiceProviderDetails>()
                : JsonConvert.DeserializeObject<ServiceProviderDetails[]>(RoamingServiceProvidersJson);
        }
        
        [Preserve]
        public string RoamingServiceProvidersJson { get; set; }

        /// <summary>
        /// Opens and commits its own write transaction on realm. When the response is missing or
        /// not out of sync, nothing is written and the transaction is disposed uncommitted.
        /// </summary>
        public void Update(GetServiceProviderDetailsResponseData serviceProviders, Realm realm, bool isHome)
        {
            using (var transaction = realm.BeginWrite())
            {
                if (serviceProviders?.ServiceProviders?.InSync
                    == DataStampedResponse<List<ServiceProviderDetails>>.InSyncCode.No)
                {
                    if (isHome)
                    {
                        HomeDataStamp = serviceProviders?.ServiceProviders?.DataStamp?.Clone() as string;
                        HomeServiceProvidersJson =
                            JsonConvert.SerializeObject(serviceProviders?.ServiceProviders?.Data);
                    }
                    else
                    {
                        RoamingDataStamp = serviceProviders?.ServiceProviders?.DataStamp?.Clone() as string;
                        RoamingServiceProvidersJson =
                            JsonConvert.SerializeObject(serviceProviders?.ServiceProviders?.Data);
                    }
                    transaction.Commit();
                }
            }
        }
    }
}
