/*
 * Pairs the booking details to create with the kind of date requested for that booking.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    public class CreateBookingRequestData
    {
        public BookingDetails Booking { get; set; }
        public BookingDateType RequestedDateType { get; set; }
    }
}
