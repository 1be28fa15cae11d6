/*
 * A plain holder for an identifier with rating-submitted and roaming flags; it is not a
 * RealmObject.
 */
namespace NordeRo.GlobalBooker.Models
{
    public class BookingRatingStatus
    {
        public string Identifier { get; set; }

        public bool RatingSummitted { get; set; }

        public bool IsRoaming { get; set; }
    }
}
