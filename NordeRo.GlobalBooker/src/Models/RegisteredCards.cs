/*
 * Holds home and roaming card lists taken from four response types. Each constructor and Update
 * overload copies the response's RegisteredCards into a new list on the side picked by isHome and
 * leaves the other side untouched. A null response or null RegisteredCards sets that side to null,
 * not to an empty list.
 */
using NordeRo.GlobalBooker.ResponseData;
using System.Collections.Generic;
using System.Linq;

namespace NordeRo.GlobalBooker.Models
{
    public class RegisteredCards
    {
        /// <summary>
        /// Declared as List while RoamingCards is IList. Both are assigned a List from ToList.
        /// </summary>
        public List<CreditCardRegistration> HomeCards { get; set; }
        public IList<CreditCardRegistration> RoamingCards { get; set; }

        /// <summary>
        /// Leaves both lists null.
        /// </summary>
        public RegisteredCards()
        {

        }
        /// <summary>
        /// Only one side is set here. The other stays null until an Update with the opposite flag.
        /// </summary>
        public RegisteredCards(AddRegisteredCreditCardResponseData responseData, bool isHome)
        {
            if (isHome)
            {
                // ToList makes a new list, so later changes to the response's collection do not
                // reach it. The card objects themselves are shared.
                HomeCards = responseData?.RegisteredCards?.ToList();
            }
            else
            {
                RoamingCards = responseData?.RegisteredCards?.ToList();
            }
        }

        public RegisteredCards(GetCreditCardsResponseData responseData, bool isHome)
        {
            if (isHome)
            {
                HomeCards = responseData?.RegisteredCards?.ToList();
            }
            else
            {
                RoamingCards = responseData?.RegisteredCards?.ToList();
            }
        }

        public RegisteredCards(RemoveCreditCardResponseData responseData, bool isHome)
        {
            if (isHome)
            {
                HomeCards = responseData?.RegisteredCards?.ToList();
            }
            else
            {
                RoamingCards = responseData?.RegisteredCards?.ToList();
            }
        }

        public RegisteredCards(UpdateCreditCardResponseData responseData, bool isHome)
        {
            if (isHome)
            {
                HomeCards = responseData?.RegisteredCards?.ToList();
            }
            else
            {
                RoamingCards = responseData?.RegisteredCards?.ToList();
            }
        }

        /// <summary>
        /// Replaces the whole side rather than merging. For example, a response carrying 2 cards
        /// with isHome true leaves HomeCards holding exactly those 2 and RoamingCards as it was.
        /// </summary>
        public void Update(AddRegisteredCreditCardResponseData responseData, bool isHome)
        {
            if (isHome)
            {
                HomeCards = responseData?.RegisteredCards?.ToList();
            }
            else
            {
                RoamingCards = responseData?.RegisteredCards?.ToList();
            }
        }

        public void Update(GetCreditCardsResponseData responseData, bool isHome)
        {
            if (isHome)
            {
                HomeCards = responseData?.RegisteredCards?.ToList();
            }
            else
            {
                RoamingCards = responseData?.RegisteredCards?.ToList();
            }
        }

        public void Update(RemoveCreditCardResponseData responseData, bool isHome)
        {
            if (isHome)
            {
                HomeCards = responseData?.RegisteredCards?.ToList();
            }
            else
            {
                RoamingCards = responseData?.RegisteredCards?.ToList();
            }
        }

        public void Update(UpdateCreditCardResponseData responseData, bool isHome)
        {
            if (isHome)
            {
                HomeCards = responseData?.RegisteredCards?.ToList();
            }
            else
            {
                RoamingCards = responseData?.RegisteredCards?.ToList();
            }
        }
    }
}
