/*
 * Registered payment card as exchanged in JSON, with helpers that decrypt its card number and
 * expiry. EncryptionLogic is chosen from KeyVersion on first use and then cached. The Decrypted
 * properties and IsValidExpiry all read through that cached logic. Clone and Update copy the
 * serialized fields only.
 */
using System;
using NordeRo.GlobalBooker.Utils;
using Newtonsoft.Json;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Utils.Encryption;

namespace NordeRo.GlobalBooker.Models
{
	public class CreditCardRegistration : ICloneable
	{
		/// <summary>
		/// Cache behind EncryptionLogic; it stays null until the property is first read.
		/// </summary>
		private IEncryptionLogic _encryptionLogic;

		[JsonIgnore]
		public bool IsHome { get; set; }

		public string Identifier { get; set; }

		/// <summary>
		/// Serialized under the short name RCCI.
		/// </summary>
		[JsonProperty("RCCI")]
		public string RegisteredCreditCardIdentifier { get; set; }

		public string CardName { get; set; }

		public string ProviderIdentifier { get; set; }
		public string ProviderName { get; set; }
		public string ProviderGlobalIdentifier { get; set; }

		public bool IsDefault { get; set; }
		public bool CardPaymentGatewayActive { get; set; }

		public string MaskedCardNumber { get; set; }

		public int? ExpiryMonth { get; set; }
		public int? ExpiryYear { get; set; }
		public string EncryptedExpiryYear { get; set; }
		public string EncryptedExpiryMonth { get; set; }

		public int? KeyVersion { get; set; }

		/// <summary>
		/// The gateway's own record of the card (TokenID is its number there); no reply fills it.
		/// </summary>
		[JsonIgnore]
		public GatewayCardObject CardObject { get; set; }

		[JsonIgnore]
		public IEncryptionLogic EncryptionLogic
		{
			get
			{
				// With a KeyVersion, AES-256 logic is built with KeyVersion - 1, so version 2
				// passes 1; without one, UnencryptedLogic is used. The result is cached, so a
				// KeyVersion changed later, for example by Update, does not replace it.
				return this._encryptionLogic = this._encryptionLogic ?? (KeyVersion.HasValue 
					? (IEncryptionLogic)new AES256EncryptionLogic(KeyVersion.Value - 1) 
					: new UnencryptedLogic());
			}
		}

		/// <summary>
		/// MaskedCardNumber passes through the same decryption as the expiry fields.
		/// </summary>
		[JsonIgnore]
		public string DecryptedMaskedCardNumber => EncryptionLogic?.Decrypt(MaskedCardNumber);

		[JsonIgnore]
		public string DecryptedExpiryMonth => EncryptionLogic?.Decrypt(EncryptedExpiryMonth);

		[JsonIgnore]
		public string DecryptedExpiryYear => EncryptionLogic?.Decrypt(EncryptedExpiryYear);

		[JsonIgnore]
		public bool IsValidExpiry
		{
			get
			{
				string expiryMonth = this.DecryptedExpiryMonth;
				string expiryYear = this.DecryptedExpiryYear;

				// A missing month or year counts as a valid expiry.
				if (string.IsNullOrWhiteSpace(expiryMonth) || string.IsNullOrWhiteSpace(expiryYear)) return true;

				// The year is read as two digits after 2000, and both dates fall on the first of
				// their month, so "03"/"27" stays valid through March 2027 by local time.
				// Non-numeric text throws FormatException, and a month outside 1-12 throws
				// ArgumentOutOfRangeException.
				DateTime cardExpiry = new DateTime(int.Parse(expiryYear) + 2000, int.Parse(expiryMonth), 1);
				var current = DateTime.Now;
				DateTime currentMonth = new DateTime(current.Year, current.Month, 1);

				return DateTime.Compare(cardExpiry, currentMonth) >= 0;
			}
		}

		public object Clone()
		{
			// IsHome and CardObject are not copied, and the copy rebuilds its encryption logic
			// from KeyVersion when first used.
			return new CreditCardRegistration()
			{
				Identifier = this.Identifier?.Clone() as string,
				RegisteredCreditCardIdentifier = this.RegisteredCreditCardIdentifier?.Clone() as string,
				CardName = this.CardName?.Clone() as string,
				ProviderIdentifier = this.ProviderIdentifier?.Clone() as string,
				ProviderName = this.ProviderName?.Clone() as string,
				ProviderGlobalIdentifier = this.ProviderGlobalIdentifier?.Clone() as string,
				IsDefault = this.IsDefault,
				CardPaymentGatewayActive = this.CardPaymentGatewayActive,
				MaskedCardNumber = this.MaskedCardNumber?.Clone() as string,
				ExpiryMonth = this.ExpiryMonth,
				ExpiryYear = this.ExpiryYear,
				EncryptedExpiryMonth = this.EncryptedExpiryMonth?.Clone() as string,
				EncryptedExpiryYear = this.EncryptedExpiryYear?.Clone() as string,
				KeyVersion = this.KeyVersion
			};
		}

		/// <summary>
		/// Update - copies the values of another credit card registration into this one.
		/// </summary>
		/// <param name="creditCardRegistration">Credit card registration.</param>
		public void Update(CreditCardRegistration creditCardRegistration)
		{
			// IsHome, CardObject and any EncryptionLogic already cached on this instance stay as
			// they were.
			if (creditCardRegistration == null) return;
			
			this.Identifier = creditCardRegistration.Identifier?.Clone() as string;
			this.RegisteredCreditCardIdentifier = creditCardRegistration.RegisteredCreditCardIdentifier?.Clone() as string;
			this.CardName = creditCardRegistration.CardName?.Clone() as string;
			this.ProviderIdentifier = creditCardRegistration.ProviderIdentifier?.Clone() as string;
			this.ProviderName = creditCardRegistration.ProviderName?.Clone() as string;
			this.ProviderGlobalIdentifier = creditCardRegistration.ProviderGlobalIdentifier?.Clone() as string;
			this.IsDefault = creditCardRegistration.IsDefault;
			this.CardPaymentGatewayActive = creditCardRegistration.CardPaymentGatewayActive;
			this.MaskedCardNumber = creditCardRegistration.MaskedCardNumber?.Clone() as string;
			this.ExpiryMonth = creditCardRegistration.ExpiryMonth;
			this.ExpiryYear = creditCardRegistration.ExpiryYear;
			this.EncryptedExpiryMonth = creditCardRegistration.EncryptedExpiryMonth?.Clone() as string;
			this.EncryptedExpiryYear = creditCardRegistration.EncryptedExpiryYear?.Clone() as string;
			this.KeyVersion = creditCardRegistration.KeyVersion;
		}
	}
}
