using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Data of GetPaymentStatusRequest.
    /// </summary>
    public class PaymentStatusRequestData
    {
        public BookingIdentifier Identifier { get; set; }
    }
}
