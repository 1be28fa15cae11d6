/*
 * Returns the registered card list; the GetCreditCards and RemoveCreditCard replies have the same
 * shape.
 */
using System.Collections.Generic;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    public class AddRegisteredCreditCardResponseData
    {
        public IEnumerable<CreditCardRegistration> RegisteredCards { get; set; }
    }
}
