/*
 * Records a booking's total, cancellation fee and payment method as a Realm object. The payment
 * method enum is stored through an integer property, and Clone and Update copy the same three
 * values.
 */
using System;
using Newtonsoft.Json;
using Realms;

namespace NordeRo.GlobalBooker.Models
{
    public class BookingFare : RealmObject, ICloneable
    {
        public float Total { get; set; }

        public float CancellationFee { get; set; }

        /// <summary>
        /// This int holds the payment method's state. It is kept out of JSON so that only the
        /// PaymentMethod enum is serialised.
        /// </summary>
        [JsonIgnore]
        public int PaymentMethodInt { get; set; }

        public BookingPaymentMethod PaymentMethod
        {
            get => (BookingPaymentMethod)PaymentMethodInt;
            set => PaymentMethodInt = (int)value;
        }

        public object Clone()
        {
            return new BookingFare()
            {
                Total = Total,
                CancellationFee = CancellationFee,
                PaymentMethod = PaymentMethod
            };
        }

        /// <summary>
        /// Overwrites all three values in place; bookingFare must not be null.
        /// </summary>
        public void Update(BookingFare bookingFare)
        {
            this.Total = bookingFare.Total;
            this.CancellationFee = bookingFare.CancellationFee;
            this.PaymentMethod = bookingFare.PaymentMethod;
        }

        [Preserve]
        public BookingFare()
        {
        }
    }
}
