/*
 * Describes one vehicle as a Realm-stored object that can also be serialized to JSON, with Update
 * to copy values in and Clone to copy them out. Nested model objects are copied through their own
 * Clone methods, except that Update merges into an existing ServiceProvider in place. Last-contact
 * times are stored as DateTimeOffset and exposed as DateTime. The DateTime setters accept only the
 * matching Kind and substitute the current time otherwise.
 */
using System;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Realms;

namespace NordeRo.GlobalBooker.Models
{
    [Preserve(AllMembers = true)]
    public class VehicleDetails : RealmObject, ICloneable
    {
        #region properties

        [Preserve]
        public string Identifier { get; set; }

        [Preserve]
        public string Name { get; set; }

        [Preserve]
        public ServiceProvider System { get; set; }

        [Preserve]
        public string Description { get; set; }

        [Preserve]
        public NameIdentifierPair CarType { get; set; }

        [Preserve]
        public string Make { get; set; }

        [Preserve]
        public string Model { get; set; }

        [Preserve]
        public string Registration { get; set; }

        [Preserve]
        public GEOLocation GEOLocation { get; set; }

        [JsonIgnore]
        [Preserve]
        public DateTimeOffset LastContactDateUTCOffset { get; set; }

        /// <summary>
        /// Realm does not store this property, and JSON uses it in place of the ignored offset. A
        /// value with Kind Utc is kept; any other Kind, such as Unspecified from a parser, is
        /// replaced by DateTime.UtcNow.
        /// </summary>
        [Ignored]
        public DateTime LastContactDateUTC
        {
            get => LastContactDateUTCOffset.UtcDateTime;
            set => LastContactDateUTCOffset = value.Kind == DateTimeKind.Utc? value: DateTime.UtcNow;
        }

        [JsonIgnore]
        [Preserve]
        public DateTimeOffset LastContactDateLocalOffset { get; set; }

        /// <summary>
        /// The getter returns the stored clock time with Kind Unspecified, since
        /// DateTimeOffset.DateTime drops the offset; the setter keeps only Local values and uses
        /// DateTime.Now otherwise.
        /// </summary>
        public DateTime LastContactDateLocal
        {
            get => LastContactDateLocalOffset.DateTime;
            set => LastContactDateLocalOffset = value.Kind == DateTimeKind.Local ? value : DateTime.Now;
        }

        [Preserve]
        public double? VehicleETAInMinutes { get; set; }
        [Preserve]
        public int? Heading { get; set; }

        [Preserve]
        public int? MapIconIndex { get; set; }

        #endregion

        #region public methods

        public void Update([CanBeNull] VehicleDetails vehicleDetails)
        {
            if (vehicleDetails == null)
                return;

            this.Identifier = vehicleDetails.Identifier?.Clone() as string;
            this.Name = vehicleDetails.Name?.Clone() as string;
            // An existing ServiceProvider keeps its instance and takes the source's values; only
            // when none is set is the source's copied, possibly as null.
            if (this.System != null)
                this.System.Update(vehicleDetails.System);
            else
                this.System = vehicleDetails.System?.Clone() as ServiceProvider;

            this.Description = vehicleDetails.Description?.Clone() as string;
            this.CarType = vehicleDetails.CarType?.Clone() as NameIdentifierPair;
            this.Make = vehicleDetails.Make?.Clone() as string;
            this.Model = vehicleDetails.Model?.Clone() as string;
            this.Registration = vehicleDetails.Registration?.Clone() as string;
            this.GEOLocation = vehicleDetails.GEOLocation?.Clone() as GEOLocation;
            // The UTC value is assigned through its DateTime setter, so a timestamp whose Kind is
            // not Utc is replaced by the current time; the local value is copied as stored.
            this.LastContactDateUTC = vehicleDetails.LastContactDateUTC;
            this.LastContactDateLocalOffset = vehicleDetails.LastContactDateLocalOffset;
            this.VehicleETAInMinutes = vehicleDetails.VehicleETAInMinutes;
            this.Heading = vehicleDetails.Heading;
            this.MapIconIndex = vehicleDetails.MapIconIndex;
        }

        #endregion

        #region ICloneable Support

        /// <summary>
        /// The clone is created with new and is not added to any Realm here.
        /// </summary>
        public object Clone()
        {
            var clone = new VehicleDetails();

            clone.Identifier = this.Identifier?.Clone() as string;
            clone.Name = this.Name?.Clone() as string;
            clone.System = this.System?.Clone() as ServiceProvider;
            clone.Description = this.Description?.Clone() as string;
            clone.CarType = this.CarType?.Clone() as NameIdentifierPair;
            clone.Make = this.Make?.Clone() as string;
            clone.Model = this.Model?.Clone() as string;
            clone.Registration = this.Registration?.Clone() as string;
            clone.GEOLocation = this.GEOLocation?.Clone() as GEOLocation;
            // The getter yields UtcDateTime, whose Kind is Utc, so the setter keeps this value
            // rather than substituting the current time.
            clone.LastContactDateUTC = this.LastContactDateUTC;
            clone.LastContactDateLocalOffset = this.LastContactDateLocalOffset;
            clone.VehicleETAInMinutes = this.VehicleETAInMinutes;

            clone.Heading = this.Heading;
            clone.MapIconIndex = this.MapIconIndex;

            return clone;
        }

        #endregion
    }
}
