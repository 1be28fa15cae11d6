/*
 * Defines a booking location that Realm persists, with its address type stored as an int and
 * exposed as an enum. Clone builds a new detached copy, and Update overwrites this instance in
 * place; both copy the same five fields. Strings are shared because string.Clone returns the same
 * instance, while Address and Remark use their own Clone methods. Zone is marked Ignored and
 * neither method copies it, so a clone or updated object keeps its own Zone.
 */
using System;
using Newtonsoft.Json;
using Realms;

namespace NordeRo.GlobalBooker.Models
{
    public class BookingLocation : RealmObject, ICloneable
    {
        /// <summary>
        /// Realm skips this enum view and stores AddressTypeInt instead. JSON goes the other way
        /// and writes this enum, because AddressTypeInt is JsonIgnore.
        /// </summary>
        [Ignored]
        public LocationAddressType AddressType
        {
            get => (LocationAddressType)AddressTypeInt;
            set => AddressTypeInt = (int)value;
        }

        public object Clone()
        {
            var Obj = new BookingLocation
            {
                Identifier = this.Identifier?.Clone() as string,
                AddressType = this.AddressType,
                LocationIdentifier = (string)this.LocationIdentifier?.Clone(),
                Address = this.Address?.Clone() as Address,
                Remark = this.Remark?.Clone() as NameIdentifierPair
            };

            return Obj;
        }

        /// <summary>
        /// Copies every persisted field from the given location. There is no null guard, so a null
        /// argument throws on the first access.
        /// </summary>
        public void Update(BookingLocation bookingLocation)
        {
            this.Identifier = bookingLocation.Identifier?.Clone() as string;
            this.AddressType = bookingLocation.AddressType;
            this.LocationIdentifier = (string)bookingLocation.LocationIdentifier?.Clone();
            this.Address = bookingLocation.Address?.Clone() as Address;
            this.Remark = bookingLocation.Remark?.Clone() as NameIdentifierPair;
        }

        [Preserve]
        public string Identifier { get; set; }

        /// <summary>
        /// Backing store for AddressType. Any int is accepted, even one with no named enum member.
        /// </summary>
        [Preserve]
        [JsonIgnore]
        public int AddressTypeInt { get; set; }

        [Preserve]
        public string LocationIdentifier { get; set; }

        [Preserve]
        public Address Address { get; set; }

        [Preserve]
        public NameIdentifierPair Remark { get; set; }

        /// <summary>Zone of the service area the location lies in (ServiceDetails.Zone).</summary>
        [Ignored]
        public Zone Zone { get; set; }
    }
}
