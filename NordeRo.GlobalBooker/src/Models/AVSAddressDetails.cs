/*
 * Holds a street address split into unit, number, street, free-form lines, suburb, state, postcode
 * and country, and can copy itself or report whether it is complete. The completeness check
 * ignores both free-form address lines; it needs a unit or number plus every remaining part.
 */
using System;

namespace NordeRo.GlobalBooker.Models
{
    public class AVSAddressDetails : ICloneable
    {
        public string Unit { get; set; }
        public string Number { get; set; }
        public string Street { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string Suburb { get; set; }
        public string State { get; set; }
        public string PostCode { get; set; }
        public string Country { get; set; }

        /// <summary>
        /// Copies each of the nine fields into a new instance, and a null field stays null because
        /// of the null-conditional call.
        /// </summary>
        public object Clone()
        {
            var clone = new AVSAddressDetails();

            clone.Unit = Unit?.Clone() as string;
            clone.Number = Number?.Clone() as string;
            clone.Street = Street?.Clone() as string;
            clone.AddressLine1 = AddressLine1?.Clone() as string;
            clone.AddressLine2 = AddressLine2?.Clone() as string;
            clone.Suburb = Suburb?.Clone() as string;
            clone.State = State?.Clone() as string;
            clone.PostCode = PostCode?.Clone() as string;
            clone.Country = Country?.Clone() as string;

            return clone;
        }

        public bool ISAVSDetailsComplete()
        {
            // Starts true when Unit or Number has non-whitespace text. For example, Unit blank and
            // Number "12" gives true, while both blank gives false. Each later check can only turn
            // the result false.
            var result = !(string.IsNullOrWhiteSpace(Unit) && string.IsNullOrWhiteSpace(Number)) || string.IsNullOrWhiteSpace(Unit) && !string.IsNullOrWhiteSpace(Number);

            if (string.IsNullOrWhiteSpace(Street))
                result = false;

            if (string.IsNullOrWhiteSpace(Suburb))
                result = false;

            if (string.IsNullOrWhiteSpace(State))
                result = false;

            if (string.IsNullOrWhiteSpace(PostCode))
                result = false;

            if (string.IsNullOrWhiteSpace(Country))
                result = false;

            return result;
        }
    }
}
