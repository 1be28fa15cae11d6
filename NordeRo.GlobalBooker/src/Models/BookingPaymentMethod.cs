namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// How a booking is paid; sent and stored as its number.
    /// </summary>
    public enum BookingPaymentMethod
    {
        None,
        Cash,
        Account,
        Card,
        Other
    }
}
