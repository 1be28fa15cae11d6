/*
 * Holds the registered credit cards given back after a credit card update.
 */
using System.Collections.Generic;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    public class UpdateCreditCardResponseData
    {
        public IEnumerable<CreditCardRegistration> RegisteredCards { get; set; }
    }
}
