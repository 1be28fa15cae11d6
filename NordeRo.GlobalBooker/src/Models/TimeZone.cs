namespace NordeRo.GlobalBooker.Models
{
    using System;
    using Realms;
    /// <summary>
    /// This class returns information that identifyies the locations timezone.
    /// </summary>
    public class TimeZone : RealmObject, ICloneable
        {
        /// <summary>
        /// Gets or sets the raw offset.
        /// This is the TimeZone setting before any daylight saving time is taken into account. In Australia this is +9 hours ahead. There are some timezones around the world that do have the +30 or +45 minute timezone, and these timezones are a +10 hour timezone ahead.
        /// Example: +9 hours = 9 * 60 * 60 = 32400 seconds (32,400 seconds) (x 1000) = 32,400,000 milliseconds
        /// </summary>
        /// <value>The raw offset.</value>
        public int? RawOffset { get; set; }

        /// <summary>
        /// Gets or sets the DST offset.
        /// For example during daylight saving time in Australia this is one hour ahead of the RawOffset. The above timezone information we use is +9 hours before the start of daylight saving time. During daylight saving time Australia has another hour added so +10 hours ahead.
        /// Example: +1 hours = 1 * 60 * 60 = 3600 Seconds (3,600 seconds) (x 1000) = 3,600,000 Milliseconds
        /// </summary>
        /// <value>The dst offset.</value>
        public int? DstOffset { get; set; }

        /// <summary>
        /// Gets or sets the time zone I.
        /// Exaample of time Zone ID: Australia\Sydney
        /// </summary>
        /// <value>The time zone I.</value>
        public string TimeZoneID { get; set; }

        /// <summary>
        /// Gets or sets the name of the time zone.
        /// Exaample of time Zone Name: EST
        /// </summary>
        /// <value>The name of the time zone.</value>
        public string TimeZoneName { get; set; }

        /// <summary>
        /// Field-by-field copy that is not attached to any realm. The offsets are nullable value
        /// types and copy as they are; the strings are shared, which is harmless because strings
        /// are immutable.
        /// </summary>
        public object Clone()
            {
            // A new unmanaged object, so it can be kept or edited after the source realm is
            // closed.
            return new TimeZone
                {
                RawOffset = this.RawOffset,
                DstOffset = this.DstOffset,
                TimeZoneID = this.TimeZoneID,
                TimeZoneName = this.TimeZoneName
                };
            }

        /// <summary>
        /// Default constructor that is required when creating a Realm class
        /// </summary>
        [Preserve]
        public TimeZone() {}
        }
}
