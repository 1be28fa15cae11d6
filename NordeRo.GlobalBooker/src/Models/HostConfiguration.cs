/*
 * A Realm-persisted host configuration that stores the host settings, a fleet data stamp and the
 * fleet list as a JSON string. Realm ignores Fleets. Each read deserializes FleetsJson into a new
 * list, so edits to that list are never saved. The response constructor builds an unmanaged
 * object. Update refreshes an existing managed one inside a write transaction and replaces fleet
 * data only when the response marks it out of sync.
 */
using System.Collections.Generic;
using System.Linq;
using NordeRo.GlobalBooker.ResponseData;
using Realms;
using Newtonsoft.Json;

namespace NordeRo.GlobalBooker.Models
{
    public class HostConfiguration : RealmObject
    {
        #region Properties
        [Preserve]
        public bool IsHome { get; set; }
        [Preserve]
        public AppSettingsHost HostSettings { get; set; }
        [Preserve]
        public string FleetDataStamp { get; set; }

        [Ignored] 
        public IList<FleetDetails> Fleets
        {
            // Empty or whitespace JSON yields an empty list instead of null.
            get =>
                !string.IsNullOrWhiteSpace(FleetsJson)
                    ? JsonConvert.DeserializeObject<List<FleetDetails>>(FleetsJson)
                    : new List<FleetDetails>();
        }

        [Preserve]
        public string FleetsJson { get; set; }
        #endregion

        #region Constructors
        [Preserve]
        public HostConfiguration()
        {
        }

        public HostConfiguration(GetHostConfigurationResponseData configData, bool isHome)
        {
            IsHome = isHome;
            HostSettings = configData?.HostSettings?.Clone() as AppSettingsHost;

            FleetDataStamp = configData?.Fleets?.DataStamp?.Clone() as string;
            // If the fleet Data is null, Json.NET stores the text "null", which Fleets later reads
            // back as a null list.
            FleetsJson = JsonConvert.SerializeObject(configData?.Fleets?.Data);
        }
        #endregion

        #region Helper Methods

        public void Update(GetHostConfigurationResponseData configData, Realm realm)
        {
            // Host settings are updated with the realm before this class opens its own write
            // transaction.
            HostSettings.Update(configData?.HostSettings, realm);

            using (Transaction transaction = realm.BeginWrite())
            {
                // A missing Fleets block compares as null, not No, so the stored stamp and fleets
                // stay unchanged.
                if (configData?.Fleets?.InSync ==
                    DataStampedResponse<List<FleetDetailsResponse>>.InSyncCode.No)
                {
                    FleetDataStamp = configData?.Fleets?.DataStamp?.Clone() as string;
                    FleetsJson = JsonConvert.SerializeObject(configData?.Fleets?.Data);
                }
                transaction.Commit();
            }
        }

        public FleetDetails GetFleet(string fleetIdentifier)
        {
            // Matching is ordinal and case-sensitive. The first match wins when identifiers
            // repeat, and the result is null if nothing matches or Fleets is null. Each call
            // deserializes the JSON again.
            return Fleets?.FirstOrDefault(f => string.CompareOrdinal(fleetIdentifier, f?.Identifier) == 0);
        }
        #endregion
    }
}
