namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// Kind of price set on a booking (none, a fixed quote or the rider's bid).
    /// </summary>
    public enum BookingPriceType
    {
        None,
        Quote,
        Bid
    }
}
