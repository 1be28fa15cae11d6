/*
 * Pairs a BookingSummary with the requested date type, unlike GetServiceEstimateRequestData's full
 * Booking.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    public class ServiceEstimateRequestData
    {
        public BookingDateType RequestedDateType { get; set; }
        public BookingSummary Booking { get; set; }
    }
}
