/*
 * A Realm object keyed by HomeSystemCityName that keeps a host lookup result: roaming and home
 * URLs with compression flags, service status and failure message, the fixed-price flag, a
 * kilometre threshold and the home system boundary points with their data stamp. The response
 * constructor copies every field onto a new unmanaged object. UpdateDetails rewrites a managed
 * object inside one write transaction. It leaves the primary key alone and replaces the boundary
 * points only when the response reports them out of sync.
 */
using System.Collections.Generic;
using NordeRo.GlobalBooker.ResponseData;
using Realms;

namespace NordeRo.GlobalBooker.Models
{
    public class HostDetails : RealmObject
    {
        #region Properties

        [Preserve]
        public string RoamingURL { get; set; }

        [Preserve]
        public bool RoamingCompressionEnabled { get; set; }
        [Preserve]
        public string HomeURL { get; set; }
        [Preserve]
        public bool HomeCompressionEnabled { get; set; }
        
        [PrimaryKey]
        [Preserve]
        public string HomeSystemCityName { get; set; }
        [Preserve]
        public bool IsRoaming { get; set; }
        [Preserve]
        public bool IsServiced { get; set; }
        [Preserve]
        public string ServiceFailureMessage { get; set; }
        [Preserve]
        public bool FixedPriceEnabled { get; set; }
        [Preserve]
        public string UpdatedDefaultHostURL { get; set; }
        [Preserve]
        public int HostThresholdKm { get; set; }

        [Preserve]
        public string HomeSystemBoundariesDataStamp { get; set; }

        /// <summary>
        /// There is no setter, so outside the constructor this list is only changed in place.
        /// </summary>
        [Preserve]
        public IList<GEOLocation> HomeSystemBoundaries { get; }
  
        #endregion

        #region Constructors

        [Preserve]
        public HostDetails()
        {
        }

        /// <summary>
        /// responseData must be non-null, because its fields are read directly before any
        /// null-conditional access.
        /// </summary>
        public HostDetails(HostResponseData responseData)
        {
            // A null string stays null through ?.Clone() and the as cast.
            RoamingURL = responseData.RoamingURL?.Clone() as string;
            RoamingCompressionEnabled = responseData.RoamingCompressionEnabled;
            HomeURL = responseData.HomeURL?.Clone() as string;
            HomeCompressionEnabled = responseData.HomeCompressionEnabled;
            HomeSystemCityName = responseData.HomeSystemCityName?.Clone() as string;
            IsRoaming = responseData.IsRoaming;
            IsServiced = responseData.IsServiced;
            ServiceFailureMessage = responseData.ServiceFailureMessage?.Clone() as string;
            FixedPriceEnabled = responseData.FixedPriceEnabled;
            UpdatedDefaultHostURL = responseData.UpdatedDefaultHostURL?.Clone() as string;
            HostThresholdKm = responseData.HostThresholdKm;

            // The list starts empty, so a response without boundary data leaves an empty list
            // rather than null.
            HomeSystemBoundaries = new List<GEOLocation>();
            if (responseData?.HomeSystemBoundaries?.Data != null)
            {
                foreach (GEOLocation geo in responseData.HomeSystemBoundaries?.Data)
                    HomeSystemBoundaries.Add(geo?.Clone() as GEOLocation);
            }

            HomeSystemBoundariesDataStamp = responseData.HomeSystemBoundaries?.DataStamp?.Clone() as string;
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Call this on a managed object with the realm that owns it, because every write happens
        /// inside realm.BeginWrite. HomeSystemCityName is never reassigned because it is the
        /// primary key.
        /// </summary>
        public void UpdateDetails(HostResponseData responseData, Realm realm)
        {
            using (Transaction transaction = realm.BeginWrite())
            {
                RoamingURL = responseData.RoamingURL?.Clone() as string;
                RoamingCompressionEnabled = responseData.RoamingCompressionEnabled;
                HomeURL = responseData.HomeURL?.Clone() as string;
                HomeCompressionEnabled = responseData.HomeCompressionEnabled;
                IsRoaming = responseData.IsRoaming;
                IsServiced = responseData.IsServiced;
                ServiceFailureMessage = responseData.ServiceFailureMessage?.Clone() as string;
                FixedPriceEnabled = responseData.FixedPriceEnabled;
                UpdatedDefaultHostURL = responseData.UpdatedDefaultHostURL?.Clone() as string;
                HostThresholdKm = responseData.HostThresholdKm;

                // A missing HomeSystemBoundaries block compares as null, not No, so the stored
                // points and stamp are kept.
                if (responseData?.HomeSystemBoundaries?.InSync ==
                    DataStampedResponse<List<GEOLocation>>.InSyncCode.No)
                {
                    HomeSystemBoundariesDataStamp = responseData.HomeSystemBoundaries?.DataStamp?.Clone() as string;
                    // Old points are deleted from the realm before the list is cleared, because
                    // clearing only unlinks them and would leave them stored.
                    foreach (var geo in HomeSystemBoundaries)
                        realm.Remove(geo);
                    HomeSystemBoundaries.Clear();

                    // If the block is out of sync but has no Data, the list ends empty while the
                    // new stamp is still saved.
                    if (responseData?.HomeSystemBoundaries?.Data != null)
                    {
                        foreach (GEOLocation geo in responseData.HomeSystemBoundaries?.Data)
                            HomeSystemBoundaries.Add(geo?.Clone() as GEOLocation);
                    }
                }
                // Commit applies every field change at once. Leaving the using block without it
                // disposes the transaction and rolls the changes back.
                transaction.Commit();
            }
        }

        #endregion

     
    }
}
