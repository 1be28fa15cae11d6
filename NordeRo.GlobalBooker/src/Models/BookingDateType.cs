namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// When a booking is wanted: the next free car, or a future time.
    /// </summary>
    public enum BookingDateType
    {
        NextAvailable,
        FutureBooking,
        UTC
    }
}
