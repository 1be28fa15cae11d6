namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// Booking option shown as a card on the home screen.
    /// </summary>
    public enum BookingFeatureType
    {
        None,
        FareEstimate,
        Tips,
        CarType,
        Remarks,
        PaymentMethod,
        Bid,
        PreferredService,
        PromoCode
    }
}
