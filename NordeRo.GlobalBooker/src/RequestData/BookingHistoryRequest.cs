using System;

namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Asks for the bookings created since FromBookingCreatedDateUTC (all when null).
    /// </summary>
    public class BookingHistoryRequest
    {
        public DateTime? FromBookingCreatedDateUTC { get; set; }
    }
}
