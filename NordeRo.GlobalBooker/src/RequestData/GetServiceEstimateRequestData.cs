/*
 * Carries a full Booking plus an integer Flags value; ServiceEstimateRequestData sends a
 * BookingSummary instead.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    public class GetServiceEstimateRequestData
    {
        public Booking Booking { get; set; }
        public int Flags { get; set; }
    }
}
