/*
 * Persists a booking's payment method as an int with an enum view for code and JSON, plus a label.
 * Clone returns a detached copy.
 */
using System;
using Realms;

namespace NordeRo.GlobalBooker.Models
{
    public class BookingPaymentFacility : RealmObject, ICloneable
    {
        [Preserve]
        [Newtonsoft.Json.JsonIgnore]
        public int PaymentFacilityInt
        {
            get;
            set;
        }

        /// <summary>
        /// Realm ignores this enum, but JSON serializes it under the name "PaymentFacility"; the
        /// int backing field is hidden from JSON.
        /// </summary>
        [Ignored]
        [Newtonsoft.Json.JsonProperty("PaymentFacility")]
        public BookingPaymentMethod PaymentFacility
        {
            get => (BookingPaymentMethod)PaymentFacilityInt;
            set => PaymentFacilityInt = (int)value;
        }

        [Preserve]
        public string Label
        {
            get;
            set;
        }

        /// <summary>
        /// Copying the int directly gives the same result as copying the enum.
        /// </summary>
        public object Clone()
        {
            var Result = new BookingPaymentFacility
            {
                PaymentFacilityInt = this.PaymentFacilityInt,
                Label = (string)this.Label?.Clone()
            };

            return Result;
        }
    }
}
