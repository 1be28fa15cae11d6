namespace NordeRo.GlobalBooker.ResponseData
{
    /// <summary>
    /// Reply of GetPaymentStatusRequest: whether every share is paid, with a title and text for the customer.
    /// </summary>
    public class PaymentStatusResponseData
    {
        public bool PaymentCompleted { get; set; }
        public string Title { get; set; }
        public string Detail { get; set; }
    }
}
