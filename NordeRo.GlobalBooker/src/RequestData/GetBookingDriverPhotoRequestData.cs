/*
 * Names a driver and the booking that driver belongs to, to fetch the driver's photo.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    public class GetBookingDriverPhotoRequestData
    {
        public string DriverIdentifier { get; set; }
        public BookingIdentifier Identifier { get; set; }
    }
}
