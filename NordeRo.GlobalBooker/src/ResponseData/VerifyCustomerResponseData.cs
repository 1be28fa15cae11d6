/*
 * Pairs a message with the customer details from a customer verification.
 */
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    public class VerifyCustomerResponseData
    {
        public string Message { get; set; }
        public CustomerDetails Customer { get; set; }
    }
}
