using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    /// <summary>
    /// The booking a split-payment token invites the customer to share.
    /// </summary>
    public class SplitPaymentBookingResponseData : SplitPaymentBookingDetailsResponseData
    {
        public Booking Booking { get; set; }
    }
}
