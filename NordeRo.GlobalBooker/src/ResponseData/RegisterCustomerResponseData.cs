/*
 * Carries more than a login reply: besides the customer, session token and remote settings, it
 * holds the taxi company, the default gateway settings, the payment methods and whether
 * verification text is enabled.
 */
using System.Collections.Generic;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    public class RegisterCustomerResponseData
    {
        public bool IsVerificationTextEnabled { get; set; }
        public CustomerDetails Customer { get; set; }
        public DefaultAppSettings RemoteSettings { get; set; }
        public TaxiCompanyDetails TaxiCompany { get; set; }
        public string SessionToken { get; set; }
        public PaymentGatewaySettings DefaultPaymentGatewaySettings { get; set; }
        public IList<BookingPaymentMethod> PaymentMethods { get; set; }
    }
}
