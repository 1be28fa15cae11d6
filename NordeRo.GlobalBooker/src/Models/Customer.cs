/*
 * Keeps a customer profile as a Realm object, filled from a CustomerDetails response either at
 * construction or through Update, and exposes a trimmed CustomerDetailsMain copy. The constructor
 * fills a new object that Realm does not yet manage, so it needs no transaction. Update changes
 * the object inside its own write transaction and commits it. The OAuth provider enum is persisted
 * through an integer column.
 */
using Newtonsoft.Json;
using Realms;
using Api = NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Models
{
	public class Customer : RealmObject
	{
		/// <summary>
		/// Only the constructor sets the key, and Update leaves it alone, since Realm does not
		/// allow a primary key to change once the object is stored.
		/// </summary>
		[PrimaryKey]
		public string CustomerID { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string Email { get; set; }
		public string ContactNumber { get; set; }
		public bool IsOpenAuthCustomer { get; set; }
		public string OAuthProviderUserID { get; set; }
		/// <summary>
		/// This integer backs OAuthProviderType, which Realm ignores, and it is kept out of JSON so
		/// that only the enum form is serialized.
		/// </summary>
		[JsonIgnore]
		public int OAuthProviderInt { get; set; }
		/// <summary>
		/// Casts straight to and from the stored integer, so an enum member with value 2 is stored
		/// as 2. Renumbering the enum would change how stored rows read back.
		/// </summary>
		[Ignored]
		public OAuthProviderType OAuthProviderType { get => (OAuthProviderType)OAuthProviderInt; set => OAuthProviderInt = (int)value; }
		public string ContactIsdCode { get; set; }
		public string ContactIsoCode { get; set; }
		public string CreditCardCustomerID { get; set; }
		public CustomerSettings Settings { get; set; }
		public bool DisplayQuickLocationDeletedMessage { get; set; }
		public bool DisplayCarTypeDeletedMessage { get; set; }
		public bool IsVerified { get; set; }
		public bool IsActive { get; set; }
		public bool ShowRoamingInformation { get; set; }
		public bool IsDebugModeActive { get; set; }
		public bool TermsAndConditionsAccepted { get; set; }
		public bool? RevalidateAccount { get; set; }
		public bool CashOnlyEnabled { get; set; }

		public Customer()
		{
		}

		public Customer(Api.CustomerDetails customerDetails)
		{
			// A null argument leaves a blank customer with default values.
			if (customerDetails is object)
			{
				CustomerID = customerDetails.CustomerID?.Clone() as string;
				FirstName = customerDetails.FirstName?.Clone() as string;
				LastName = customerDetails.LastName?.Clone() as string;
				Email = customerDetails.Email?.Clone() as string;
				ContactNumber = customerDetails.ContactNumber?.Clone() as string;
				IsOpenAuthCustomer = customerDetails.IsOpenAuthCustomer;
				// Provider data is copied only for OAuth customers; otherwise the two fields stay
				// null and zero.
				if (IsOpenAuthCustomer)
				{
					OAuthProviderUserID = customerDetails.OAuthProviderUserID?.Clone() as string;
					OAuthProviderType = customerDetails.OAuthProviderType;
				}
				ContactIsdCode = customerDetails.ContactIsdCode?.Clone() as string;
				ContactIsoCode = customerDetails.ContactIsoCode?.Clone() as string;
				CreditCardCustomerID = customerDetails.CreditCardCustomerID?.Clone() as string;
				// Settings receives whatever Clone returns, cast to CustomerSettings; any other
				// type gives null.
				Settings = customerDetails.Settings?.Clone() as CustomerSettings;
				DisplayQuickLocationDeletedMessage = customerDetails.DisplayQuickLocationDeletedMessage;
				DisplayCarTypeDeletedMessage = customerDetails.DisplayCarTypeDeletedMessage;
				IsVerified = customerDetails.IsVerified;
				IsActive = customerDetails.IsActive;
				ShowRoamingInformation = customerDetails.ShowRoamingInformation;
				IsDebugModeActive = customerDetails.IsDebugModeActive;
				TermsAndConditionsAccepted = customerDetails.TNCAccepted;
				RevalidateAccount = customerDetails.RevalidateAccount;
				// Takes over the cash-only flag from customerDetails.
				CashOnlyEnabled = customerDetails.CashOnlyEnabled;
			}
		}

		/// <summary>
		/// Overwrites every field except CustomerID inside one write transaction on realm. If an
		/// assignment throws, the using block disposes the uncommitted transaction and Realm
		/// discards all of its changes.
		/// </summary>
		public void Update(Api.CustomerDetails customerDetails, Realm realm)
		{
			using (var t = realm.BeginWrite())
			{
				FirstName = customerDetails.FirstName?.Clone() as string;
				LastName = customerDetails.LastName?.Clone() as string;
				Email = customerDetails.Email?.Clone() as string;
				ContactNumber = customerDetails.ContactNumber?.Clone() as string;
				IsOpenAuthCustomer = customerDetails.IsOpenAuthCustomer;
				// For a non-OAuth customer, the earlier provider ID and type are kept, not
				// cleared.
				if (IsOpenAuthCustomer)
				{
					OAuthProviderUserID = customerDetails.OAuthProviderUserID?.Clone() as string;
					OAuthProviderType = customerDetails.OAuthProviderType;
				}
				ContactIsdCode = customerDetails.ContactIsdCode?.Clone() as string;
				ContactIsoCode = customerDetails.ContactIsoCode?.Clone() as string;
				CreditCardCustomerID = customerDetails.CreditCardCustomerID?.Clone() as string;
				Settings = customerDetails.Settings?.Clone() as CustomerSettings;
				DisplayQuickLocationDeletedMessage = customerDetails.DisplayQuickLocationDeletedMessage;
				DisplayCarTypeDeletedMessage = customerDetails.DisplayCarTypeDeletedMessage;
				IsVerified = customerDetails.IsVerified;
				IsActive = customerDetails.IsActive;
				ShowRoamingInformation = customerDetails.ShowRoamingInformation;
				IsDebugModeActive = customerDetails.IsDebugModeActive;
				TermsAndConditionsAccepted = customerDetails.TNCAccepted;
				RevalidateAccount = customerDetails.RevalidateAccount;
				// CashOnlyEnabled follows the value from customerDetails.
				CashOnlyEnabled = customerDetails.CashOnlyEnabled;

				t.Commit();
			}
		}

		/// <summary>
		/// Builds a new detached object from a subset of fields on every read. The OAuth fields are
		/// copied whether or not IsOpenAuthCustomer is set.
		/// </summary>
		[Ignored]
		public Api.CustomerDetailsMain CustomerDetailsMain
		{
			get
			{
				return new Api.CustomerDetailsMain
				{
					FirstName = FirstName?.Clone() as string,
					LastName = LastName?.Clone() as string,
					Email = Email?.Clone() as string,
					ContactNumber = ContactNumber?.Clone() as string,
					IsOpenAuthCustomer = IsOpenAuthCustomer,
					OAuthProviderUserID = OAuthProviderUserID?.Clone() as string,
					OAuthProviderType = OAuthProviderType,
					ContactIsdCode = ContactIsdCode?.Clone() as string,
					ContactIsoCode = ContactIsoCode?.Clone() as string,
				};
			}
		}
	}
}
