using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    /// <summary>
    /// Reply of GetBookingDefaultsRequest and ChangeDefaultsRequest: the defaults stored.
    /// </summary>
    public class BookingDefaultsResponseData
    {
        public CustomerBookingDefaults BookingDefaults { get; set; }
    }
}
