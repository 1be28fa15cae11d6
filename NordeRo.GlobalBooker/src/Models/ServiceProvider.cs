/*
 * Realm-persisted record of a provider's identifier, name and contact number. Clone produces a
 * detached, unmanaged copy, and Update overwrites this instance's fields from another instance.
 */
using System;
using Realms;

namespace NordeRo.GlobalBooker.Models
{
    [Preserve(AllMembers = true)]
    public class ServiceProvider : RealmObject, ICloneable
    {
        [Preserve]
        public ServiceProvider() { }
        
        [Preserve]
        public string Identifier { get; set; }

        [Preserve]
        public string Name { get; set; }

        [Preserve]
        public string ContactNumber { get; set; }

        /// <summary>
        /// Does nothing for null input. It assigns without opening a write transaction, so a
        /// Realm-managed instance must be updated inside the caller's own write.
        /// </summary>
        public void Update(ServiceProvider serviceProvider)
        {
            if (null == serviceProvider) return;
            Identifier = serviceProvider.Identifier?.Clone() as string;
            Name = serviceProvider.Name?.Clone() as string;
            ContactNumber = serviceProvider.ContactNumber?.Clone() as string;
        }
        
        public object Clone()
        {
            return new ServiceProvider
            {
                Identifier = Identifier?.Clone() as string,
                Name = Name?.Clone() as string,
                ContactNumber = ContactNumber?.Clone() as string
            };
        }
    }
}
