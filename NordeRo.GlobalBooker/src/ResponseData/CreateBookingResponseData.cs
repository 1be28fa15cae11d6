/*
 * Returns the created booking with a message; the ride-pay reply inherits this shape.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    public class CreateBookingResponseData
    {
        public Booking Booking { get; set; }
        public string Message { get; set; }
    }
}
