/*
 * Holds the per-booking notification and call flags as nullable bools, so null stays a distinct
 * third state through every copy. The settings constructor seeds only the two approach flags and
 * leaves the other five null. Clone and Update each copy all seven flags, and Update ignores a
 * null source. JSON uses three-letter property names, so the serialized form depends on those
 * attribute strings and not on the C# names.
 */
using System;
using Newtonsoft.Json;
using Realms;

namespace NordeRo.GlobalBooker.Models
{
    public class BookingOptions : RealmObject, ICloneable
    {
       /// <summary>
       /// The parameterless constructor is kept alongside the settings overload so Realm and object
       /// initializers can create instances.
       /// </summary>
       public BookingOptions()
        {
        }

        /// <summary>
        /// Only the approach flags are seeded, and SMSOnApproach feeds MessageOnApproach. A null
        /// settings argument throws.
        /// </summary>
        public BookingOptions(CustomerSettings settings)
        {
            this.EmailOnApproach = settings.EmailOnApproach;
            this.MessageOnApproach = settings.SMSOnApproach;
        }

        public object Clone()
        {
            var Clone = new BookingOptions
            {
                EmailOnApproach = this.EmailOnApproach,
                EmailOnDelivery = this.EmailOnDelivery,
                EmailOnPickup = this.EmailOnPickup,
                MessageOnApproach = this.MessageOnApproach,
                CallOnApproach = this.CallOnApproach,
                CustomerCallOut = this.CustomerCallOut,
                EmailBookingDetails = this.EmailBookingDetails
            };

            return Clone;
        }

        /// <summary>
        /// A null source returns early and leaves all current flags unchanged, unlike
        /// BookingLocation.Update.
        /// </summary>
        public void Update(BookingOptions bookingOptions)
        {
            if (bookingOptions == null)
                return;

            this.EmailOnApproach = bookingOptions.EmailOnApproach;
            this.EmailOnDelivery = bookingOptions.EmailOnDelivery;
            this.EmailOnPickup = bookingOptions.EmailOnPickup;
            this.MessageOnApproach = bookingOptions.MessageOnApproach;
            this.CallOnApproach = bookingOptions.CallOnApproach;
            this.CustomerCallOut = bookingOptions.CustomerCallOut;
            this.EmailBookingDetails = bookingOptions.EmailBookingDetails;
        }

        /// <summary>
        /// Renaming any of these short JSON names changes the wire format, and previously
        /// serialized data would no longer bind.
        /// </summary>
        [Preserve]
        [JsonPropertyAttribute(PropertyName = "EOA")]
        public bool? EmailOnApproach { get; set; }

        [Preserve]
        [JsonPropertyAttribute(PropertyName = "EOD")]
        public bool? EmailOnDelivery { get; set; }

        [Preserve]
        [JsonPropertyAttribute(PropertyName = "EOP")]
        public bool? EmailOnPickup { get; set; }

        [Preserve]
        [JsonPropertyAttribute(PropertyName = "MOA")]
        public bool? MessageOnApproach { get; set; }

        [Preserve]
        [JsonPropertyAttribute(PropertyName = "COA")]
        public bool? CallOnApproach { get; set; }

        [Preserve]
        [JsonPropertyAttribute(PropertyName = "CCO")]
        public bool? CustomerCallOut { get; set; }

        [Preserve]
        [JsonPropertyAttribute(PropertyName = "EBD")]
        public bool? EmailBookingDetails { get; set; }
    }
}
