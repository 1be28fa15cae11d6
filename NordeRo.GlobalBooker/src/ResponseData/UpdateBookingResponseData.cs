/*
 * Holds one BookingStatus, the result data of a booking update.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    public class UpdateBookingResponseData
    {
        public BookingStatus BookingStatus { get; set; }
    }
}
