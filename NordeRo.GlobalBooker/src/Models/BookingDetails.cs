/*
 * Describes a full booking on top of BookingSummary: payment, account, card, pricing, driver and
 * trip-link fields that are serialised with Newtonsoft.Json. Properties marked JsonIgnore hold
 * client-side state or values derived on demand. CanBook checks the pickup location first and then
 * the destination, using the home or roaming service settings from GlobalBookerModel.
 */
using Android.App;
using NordeRo.GlobalBooker.Utils;
using Newtonsoft.Json;

namespace NordeRo.GlobalBooker.Models
{
    public class BookingDetails : BookingSummary
    {
        public BookingPaymentMethod PaymentMethod { get; set; }
        public BookingAccount Account { get; set; }
        public AlternateAccount AlternateAccount { get; set; }
        public CreditCardRegistration Card { get; set; }
        public TipInfo Tip { get; set; }
        public bool IsPreferredService { get; set; }
        public string CurrencySymbol { get; set; }
        public string CurrencyCode { get; set; }
        public bool IsPreferredDriver { get; set; }
        public string RouteStaticMapUrl { get; set; } 
        public bool CashOnlyEnabled { get; set; }
        public BookingOptions Options { get; set; }
        public string CallOnApproachNumber { get; set; }
        public string PromoCode { get; set; }
        public BookingPrice Price { get; set; }
        public Driver Driver { get; set; }
        public string PreferredDriverNumber { get; set; }
        public string FixedPriceQuoteReference { get; set; }
        public bool FixedPriceEnabled { get; set; }
        public BookingIdentifier ReturnTripBookingIdentifier { get; set; }
        public BookingIdentifier OriginalTripBookingIdentifier { get; set; }

        /// <summary>
        /// Serialised under the name PaymentMethod_CoPayment; being nullable, it is null when no
        /// co-payment method is set.
        /// </summary>
        [JsonProperty("PaymentMethod_CoPayment")]
        public BookingPaymentMethod? CoPaymentMethod { get; set; }

        [JsonIgnore]
        public BookingDateType RequestedDateType { get; set; }

        [JsonIgnore]
        public bool PreferredServiceEnabled { get; set; }

        [JsonIgnore]
        public string PreferredServiceMessage { get; set; }

        /// <summary>
        /// Formats the requested time in the pickup location's time zone. Pickup and its Address
        /// must be non-null and RequestedDateUTC must have a value, since the getter reads them
        /// directly.
        /// </summary>
        [JsonIgnore]
        public string BookingDetailTimeDescription
        {
            get
            {
                var tz = Utils.Utils.Instance.GetTimeZone(Pickup.Address.GEOLocation);
                // When no time zone is found for the pickup coordinates, this returns an empty
                // string.
                return tz is null ? "" : Utils.Utils.Instance.FriendlyLocalRequestedDateTime(tz, RequestedDateUTC.Value);
            }
        }

        /// <summary>
        /// A booking can be made only with a valid pickup location and either a valid destination
        /// or service settings that make the destination optional.
        /// </summary>
        [JsonIgnore]
        public bool CanBook
        {
            get
            {
                if(Pickup?.Address?.GEOLocation?.IsValidLocation() != true)
                    return false;

                // A pickup at the home location uses HomeServiceDetails, and any other pickup uses
                // RoamingServiceDetails.
                ServiceDetails scInfo = GlobalBookerModel.Instance.IsHomeLocation(Pickup?.Address?.GEOLocation) ? GlobalBookerModel.Instance.HomeServiceDetails : GlobalBookerModel.Instance.RoamingServiceDetails;
                // For example, a valid pickup with no destination returns true only if the chosen
                // settings have BookingDestinationOptional set to true; a null settings chain
                // counts as false.
                if (scInfo?.ServiceSettings?.BookingDestinationOptional == true || Destination?.Address?.GEOLocation?.IsValidLocation() == true)
                    return true;
                else
                    return false;
            }
        }

        public BookingDetails()
        {
        }
    }
}
