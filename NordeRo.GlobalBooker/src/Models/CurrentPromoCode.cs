/*
 * Extends CustomerPromocode with a decimal amount and its ISO currency symbol and code.
 */
namespace NordeRo.GlobalBooker.Models
{
	public class CurrentPromoCode : CustomerPromocode
	{
		public decimal Amount { get; set; }
		public string ISOCurrencySymbol { get; set; }
		public string ISOCurrencyCode { get; set; }
	}
}
