/*
 * Carries a card's masked number, type, CVV and expiry, the expiry held both as integers and as
 * encrypted strings, together with a key version and device data.
 */
using NordeRo.GlobalBooker.Utils;

namespace NordeRo.GlobalBooker.Models
{
	public class CreditCardDetails
	{
		public string MaskedCardNumber { get; set; }

		public int? ExpiryMonth { get; set; }
		public int? ExpiryYear { get; set; }
		public string EncryptedExpiryYear { get; set; }
		public string EncryptedExpiryMonth { get; set; }
		public string CardType { get; set; }
		public string CVV { get; set; }

		public int? KeyVersion { get; set; }
		public string DeviceData { get; set; }
	}
}
