/*
 * Persists a booking's price amount, estimate and price type, with the type stored as an int.
 * Clone and Update copy all three. ResetFixedPrice clears the typed amount and can optionally
 * clear the estimate.
 */
using Newtonsoft.Json;
using Realms;
using System;

namespace NordeRo.GlobalBooker.Models
{
    public class BookingPrice : RealmObject, ICloneable
    {
        [Preserve]
        public float? Amount { get; set; }
        [Preserve]
        public float? Estimate { get; set; }
        [JsonIgnore]
        [Preserve]
        public int TypeInt { get; set; }
        /// <summary>
        /// Enum view over TypeInt; JSON writes this enum while TypeInt is JsonIgnore.
        /// </summary>
        public BookingPriceType Type
        {
            get => (BookingPriceType)TypeInt;
            set => TypeInt = (int)value;
        }

        public object Clone()
        {
            var Clone = new BookingPrice
            {
                Amount = Amount,
                Estimate = Estimate,
                Type = Type,
            };

            return Clone;
        }

        /// <summary>
        /// A null source leaves the price unchanged.
        /// </summary>
        public void Update(BookingPrice bookingPrice)
        {
            if (bookingPrice == null)
                return;

            Amount = bookingPrice.Amount;
            Estimate = bookingPrice.Estimate;
            Type = bookingPrice.Type;
        }

        /// <summary>
        /// If Type is not None, it becomes None and Amount is cleared. For example, Amount 12.5
        /// with a non-None type ends as Amount null with type None. If Type is already None, Amount
        /// is left as is. Estimate is cleared only when resetEstimate is true.
        /// </summary>
        public void ResetFixedPrice(bool resetEstimate)
        {
            if (resetEstimate)
            {
                Estimate = null;
            }

            if (this.Type != BookingPriceType.None)
            {
                this.Type = BookingPriceType.None;
                this.Amount = null;
            }
        }
    }
}
