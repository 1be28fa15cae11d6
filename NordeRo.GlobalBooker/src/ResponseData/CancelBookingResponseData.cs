/*
 * Returns the booking's status as it stands after the cancel request.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    public class CancelBookingResponseData
    {
        public BookingStatus BookingStatus { get; set; }
    }
}
