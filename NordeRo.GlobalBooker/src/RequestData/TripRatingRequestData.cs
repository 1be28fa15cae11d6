/*
 * Rates one booking with an integer score, a RatingIdentifier that may be null, and free-text
 * comments for it.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    public class TripRatingRequestData
    {
        public BookingIdentifier Identifier { get; set; }
        public int Rating { get; set; }
        public int? RatingIdentifier { get; set; }
        public string Comments { get; set; }
    }
}
