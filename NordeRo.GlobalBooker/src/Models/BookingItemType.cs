namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// A row of a booking's details list.
    /// </summary>
    public enum BookingItemType
    {
        Details,
        Eta,
        PickupTime,
        BookingNumber,
        SplitPayment,
        TrackLorlaZa,
        PaymentType,
        CarNumber,
        CarType,
        Tip,
        Remarks,
        Bid,
        Quote,
        PreferredService,
        PreferredDriver,
        Promocode
    }
}
