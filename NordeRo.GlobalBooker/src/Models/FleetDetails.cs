/*
 * Fleet configuration holding the car types, payment methods and payment facilities offered for
 * booking. DefaultCarType resolves the default by ordinal id match with a first-item fallback, and
 * FindCarType looks up any type by id. The filtering constructor builds a fleet restricted to a
 * chosen list of car type ids. Clone and GetFleetDetailsResponse build a FleetDetails or a
 * FleetDetailsResponse from the current values. In those two copies car types and payment
 * facilities are cloned, whereas payment methods are added as the same instances.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NordeRo.GlobalBooker.Models
{
    public class FleetDetails : ICloneable
    {
        public String Identifier { get; set; }

        public String Name { get; set; }

        public List<CarType> CarTypes { get; set; }

        public List<BookingPaymentMethod> PaymentMethods { get; set; }

        public BookingPaymentMethod DefaultPaymentMethod { get; set; }

        public String DefaultCarTypeID { get; set; }


        /// <summary>
        /// JsonIgnore keeps this derived value out of serialization. With ids A and B and
        /// DefaultCarTypeID B it returns B; with DefaultCarTypeID Z it falls back to A; with no
        /// list or an empty one it returns null.
        /// </summary>
        [JsonIgnore]
        public CarType DefaultCarType
        {
            get
            {
                var result = CarTypes?.FirstOrDefault((ct) => string.CompareOrdinal(ct.Identifier, DefaultCarTypeID) == 0);

                if (result != null)
                    return result;

                return CarTypes?.Count > 0 ? CarTypes[0] : null;
            }
        }

        public Boolean PriceQuoteEnabled { get; set; }

        public Boolean IsDefault { get; set; }

        public List<BookingPaymentFacility> BookingPaymentFacilities { get; set; }

        public Boolean AddTipToQuotedFare { get; set; }

        public FleetDetails()
        { 
        }

        public FleetDetails(FleetDetails fleet, IList<String> carTypes)
        {
            Name = fleet.Name?.Clone() as string;
            Identifier = fleet.Identifier?.Clone() as string;
            // Lists start empty and are filled below; car types and payment methods added there
            // refer to the source fleet's instances, while facilities are cloned.
            CarTypes = new List<CarType>();
            PaymentMethods = new List<BookingPaymentMethod>();
            DefaultCarTypeID = fleet.DefaultCarTypeID?.Clone() as string;
            PriceQuoteEnabled = fleet.PriceQuoteEnabled;
            IsDefault = fleet.IsDefault;
            BookingPaymentFacilities = new List<BookingPaymentFacility>();
            AddTipToQuotedFare = fleet.AddTipToQuotedFare;


            // The result keeps the order of carTypes, not of the fleet; ids with no match are
            // skipped, and an id listed twice adds the same car type twice.
            foreach (var carType in carTypes)
            {
                var member = fleet.CarTypes.FirstOrDefault(ct => string.CompareOrdinal(ct.Identifier, carType) == 0);
                if (member != null)
                    CarTypes.Add(member);
            }
            // A missing source list is treated as empty, so the copy always has non-null lists.
            foreach (var paymentMethod in fleet.PaymentMethods ?? new List<BookingPaymentMethod>())
                PaymentMethods.Add(paymentMethod);
            foreach (var bookingPaymentFacility in fleet.BookingPaymentFacilities ?? new List<BookingPaymentFacility>())
                BookingPaymentFacilities.Add(bookingPaymentFacility?.Clone() as BookingPaymentFacility);
        }

        public FleetDetailsResponse GetFleetDetailsResponse()
        {
            var response = new FleetDetailsResponse
            {
                Name = Name?.Clone() as string,
                Identifier = Identifier?.Clone() as string,
                CarTypes = new List<CarType>(),
                PaymentMethods = new List<BookingPaymentMethod>(),
                DefaultCarTypeID = DefaultCarTypeID?.Clone() as string,
                PriceQuoteEnabled = PriceQuoteEnabled,
                IsDefault = IsDefault,
                BookingPaymentFacilities = new List<BookingPaymentFacility>(),
                AddTipToQuotedFare = AddTipToQuotedFare
            };

            // Car types and facilities get new instances through their Clone, while payment
            // methods are shared with this fleet.
            foreach (var carType in CarTypes)
                response.CarTypes.Add(carType.Clone() as CarType);
            foreach (var paymentMethod in PaymentMethods)
                response.PaymentMethods.Add(paymentMethod);
            foreach (var bookingPaymentFacility in BookingPaymentFacilities)
                response.BookingPaymentFacilities.Add(bookingPaymentFacility?.Clone() as BookingPaymentFacility);

            return response;
        }

        public CarType FindCarType(string carTypeId)
        {
            // Ordinal, case-sensitive match; the null-conditional on ct passes over null entries
            // in the list, and a null CarTypes gives null.
            return CarTypes?.FirstOrDefault(ct => string.CompareOrdinal(carTypeId, ct?.Identifier) == 0);
        }

        public Object Clone()
        {
            var fleet = new FleetDetails
            {
                Name = Name?.Clone() as string,
                Identifier = Identifier?.Clone() as string,
                CarTypes = new List<CarType>(),
                PaymentMethods = new List<BookingPaymentMethod>(),
                DefaultCarTypeID = DefaultCarTypeID?.Clone() as string,
                PriceQuoteEnabled = PriceQuoteEnabled,
                IsDefault = IsDefault,
                BookingPaymentFacilities = new List<BookingPaymentFacility>(),
                AddTipToQuotedFare = AddTipToQuotedFare
            };

            foreach (var carType in CarTypes)
                fleet.CarTypes.Add(carType.Clone() as CarType);
            foreach (var paymentMethod in PaymentMethods)
                fleet.PaymentMethods.Add(paymentMethod);
            foreach (var bookingPaymentFacility in BookingPaymentFacilities)
                fleet.BookingPaymentFacilities.Add(bookingPaymentFacility?.Clone() as BookingPaymentFacility);

            return fleet;
        }
    }

    /// <summary>
    /// Response-shaped counterpart of FleetDetails with the same data members but no behaviour,
    /// filled by GetFleetDetailsResponse.
    /// </summary>
    public class FleetDetailsResponse
    {
        public String Identifier { get; set; }
        public String Name { get; set; }
        public List<CarType> CarTypes { get; set; }
        public List<BookingPaymentMethod> PaymentMethods { get; set; }
        public BookingPaymentMethod DefaultPaymentMethod { get; set; }
        public string DefaultCarTypeID { get; set; }
        public Boolean PriceQuoteEnabled { get; set; }
        public Boolean IsDefault { get; set; }
        public List<BookingPaymentFacility> BookingPaymentFacilities { get; set; }
        public Boolean AddTipToQuotedFare { get; set; }
    }
}
