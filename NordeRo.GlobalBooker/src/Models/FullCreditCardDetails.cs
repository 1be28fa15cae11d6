/*
 * Plain serializable holder for a card's full number, expiry month and year, the name on the card,
 * and the security code.
 */
using System;

namespace NordeRo.GlobalBooker.Models
{
	[Serializable]
	public class FullCreditCardDetails
	{
		public string PAN { get; set; }
		public string ExpiryMonth { get; set; }
		public string ExpiryYear { get; set; }
		public string NameOnCard { get; set; }
		public string CVV2 { get; set; }
	}
}
