/*
 * Returns the registered cards, in the same shape as the add and remove replies.
 */
using System.Collections.Generic;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    public class GetCreditCardsResponseData
    {
        public IEnumerable<CreditCardRegistration> RegisteredCards { get; set; }
    }
}
