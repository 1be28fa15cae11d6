/*
 * Realm-persisted provider name and contact number. Clone returns an unmanaged copy, and Update
 * copies both fields from another instance inside its own committed write on the given realm.
 */
using System;
using Realms;

namespace NordeRo.GlobalBooker.Models
{
    [Preserve(AllMembers = true)]
    public class ServiceProviderDetails : RealmObject, ICloneable
    {
        [Preserve]
        public ServiceProviderDetails() { }

        [Preserve]
        public string ContactNo { get; set; }
        
        [Preserve]
        public string ServiceProvider { get; set; }

        public object Clone()
        {
            return new ServiceProviderDetails
            {
                ServiceProvider = ServiceProvider?.Clone() as string,
                ContactNo = ContactNo?.Clone() as string
            };
        }

        /// <summary>
        /// serviceProvider must be non-null. Both fields are written before the single Commit, so
        /// they are saved together.
        /// </summary>
        public void Update(ServiceProviderDetails serviceProvider, Realm realm)
        {
            using (var transaction = realm.BeginWrite())
            {
                ServiceProvider = serviceProvider.ServiceProvider?.Clone() as string;
                ContactNo = serviceProvider.ContactNo?.Clone() as string;
                
                transaction.Commit();
            }
        }
    }
}
