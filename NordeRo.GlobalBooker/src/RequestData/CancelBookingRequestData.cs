/*
 * Names, by its identifier, the booking to cancel.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    public class CancelBookingRequestData
    {
        public BookingIdentifier Identifier { get; set; }
    }
}
