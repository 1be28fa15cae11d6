namespace NordeRo.GlobalBooker.ResponseData
{
    /// <summary>
    /// A pay-in-car booking reply; it has the same shape as a created booking.
    /// </summary>
    public class CreateRidePayBookingResponseData : CreateBookingResponseData
    {
    }
}
