/*
 * Holds a customer record stored with Realm. Some properties are persisted: while the object is
 * unmanaged they keep their value in a backing field and raise a change notification, and once it
 * is managed they read and write the Realm column with the same name. The name, contact and OAuth
 * fields are marked Ignored, so Realm never stores them and they exist only on the instance in
 * memory, such as one filled from JSON. CustomerDetailsMain copies those unstored fields into a
 * separate object that can itself be persisted.
 */
using Newtonsoft.Json;
using Realms;

namespace NordeRo.GlobalBooker.Models
{
	public class CustomerDetails : RealmObject
	{
		/// <summary>
		/// Ignored by Realm, so a copy read back from the database has this property empty even if
		/// it was set before the object was added.
		/// </summary>
		[Ignored]
		public string FirstName { get; set; }

		[Ignored]
		public string LastName { get; set; }

		[Ignored]
		public string Email { get; set; }

		[Ignored]
		public string ContactNumber { get; set; }

		[Ignored]
		public bool IsOpenAuthCustomer { get; set; }

		[Ignored]
		public string OAuthProviderUserID { get; set; }

		/// <summary>
		/// Backing value used only while the object is unmanaged; after it is added to a Realm, the
		/// column is the source of truth and this field is no longer read.
		/// </summary>
		int oAuthProviderInt;
		[JsonIgnore]
		public int OAuthProviderInt
		{
			// The Realm accessor returns a RealmInteger wrapper, so the cast unwraps it to a plain
			// int.
			get => IsManaged ? (int)GetRealmIntegerValue<int>(nameof(OAuthProviderInt)) : oAuthProviderInt;
			set
			{
				if (!IsManaged)
				{
					oAuthProviderInt = value;
					RaisePropertyChanged(nameof(OAuthProviderInt));
				}
				else
					SetRealmIntegerValue<int>(nameof(OAuthProviderInt), value);
			}
		}

		/// <summary>
		/// Enum view over the stored integer: Realm ignores it and stores OAuthProviderInt, while
		/// JSON ignores the integer and uses this enum instead. Setting it on a managed object
		/// writes through OAuthProviderInt, so it needs an open write transaction like any other
		/// persisted setter.
		/// </summary>
		[Ignored]
		public OAuthProviderType OAuthProviderType
		{
			get => (OAuthProviderType)OAuthProviderInt;
			set => OAuthProviderInt = (int)value;
		}


		/// <summary>
		/// JSON uses the upper-case key ContactISDCode, but Realm does not store this value.
		/// </summary>
		[Ignored]
		[JsonProperty("ContactISDCode")]
		public string ContactIsdCode { get; set; }

		[Ignored]
		[JsonProperty("ContactISOCode")]
		public string ContactIsoCode { get; set; }

        string customerID;


		/// <summary>
		/// Persisted property. When managed, the setter writes to Realm, which is only allowed
		/// inside a write transaction; when unmanaged, it only updates the field and notifies
		/// listeners.
		/// </summary>
		public string CustomerID
		{
			get => IsManaged ? GetStringValue(nameof(CustomerID)) : customerID;
			set
			{
				if (!IsManaged)
				{
					customerID = value;
					RaisePropertyChanged(nameof(CustomerID));
				}
				else
					SetStringValue(nameof(CustomerID), value);
			}
		}

        string creditCardCustomerID;


		public string CreditCardCustomerID
		{
			get => IsManaged ? GetStringValue(nameof(CreditCardCustomerID)) : creditCardCustomerID;
			set
			{
				if (!IsManaged)
				{
					creditCardCustomerID = value;
					RaisePropertyChanged(nameof(CreditCardCustomerID));
				}
				else
					SetStringValue(nameof(CreditCardCustomerID), value);
			}
		}

        CustomerSettings settings;


		/// <summary>
		/// Link to another Realm object; when managed, the getter returns the linked object held in
		/// the database rather than the field.
		/// </summary>
		public CustomerSettings Settings
		{
			get => IsManaged ? GetObjectValue<CustomerSettings>(nameof(Settings)) : settings;
            set
			{
                if (!IsManaged)
                {
                    settings = value;
					RaisePropertyChanged(nameof(Settings));
				}
				else
					SetObjectValue(nameof(Settings), value);
			}
        }

        bool displayQuickLocationDeletedMessage;


		public bool DisplayQuickLocationDeletedMessage
		{
			get => IsManaged ? GetBooleanValue(nameof(DisplayQuickLocationDeletedMessage)) : displayQuickLocationDeletedMessage;
			set
			{
				if (!IsManaged)
				{
					displayQuickLocationDeletedMessage = value;
					RaisePropertyChanged(nameof(DisplayQuickLocationDeletedMessage));
				}
				else
					SetBooleanValue(nameof(DisplayQuickLocationDeletedMessage), value);
			}
		}

        bool displayCarTypeDeletedMessage;


		public bool DisplayCarTypeDeletedMessage
		{
			get => IsManaged ? GetBooleanValue(nameof(DisplayCarTypeDeletedMessage)) : displayCarTypeDeletedMessage;
			set
			{
				if (!IsManaged)
				{
					displayCarTypeDeletedMessage = value;
					RaisePropertyChanged(nameof(DisplayCarTypeDeletedMessage));
				}
				else
					SetBooleanValue(nameof(DisplayCarTypeDeletedMessage), value);
			}
		}

        bool isVerified;


		public bool IsVerified
		{
			get => IsManaged ? GetBooleanValue(nameof(IsVerified)) : isVerified;
			set
			{
				if (!IsManaged)
				{
					isVerified = value;
					RaisePropertyChanged(nameof(IsVerified));
				}
				else
					SetBooleanValue(nameof(IsVerified), value);
			}
		}

        bool isActive;


		public bool IsActive
		{
			get => IsManaged ? GetBooleanValue(nameof(IsActive)) : isActive;
			set
			{
				if (!IsManaged)
				{
					isActive = value;
					RaisePropertyChanged(nameof(IsActive));
				}
				else
					SetBooleanValue(nameof(IsActive), value);
			}
		}

        bool showRoamingInformation;

		public bool ShowRoamingInformation
		{
			get => IsManaged ? GetBooleanValue(nameof(ShowRoamingInformation)) : showRoamingInformation;
			set
			{
				if (!IsManaged)
				{
					showRoamingInformation = value;
					RaisePropertyChanged(nameof(ShowRoamingInformation));
				}
				else
					SetBooleanValue(nameof(ShowRoamingInformation), value);
			}
		}

        bool isDebugModeActive;


		public bool IsDebugModeActive
		{
			get => IsManaged ? GetBooleanValue(nameof(IsDebugModeActive)) : isDebugModeActive;
			set
			{
				if (!IsManaged)
				{
					isDebugModeActive = value;
					RaisePropertyChanged(nameof(IsDebugModeActive));
				}
				else
					SetBooleanValue(nameof(IsDebugModeActive), value);
			}
		}

        bool tncAccepted;


		/// <summary>
		/// Serialized under the JSON key TAndCAccepted, while the Realm column keeps the property
		/// name.
		/// </summary>
		[JsonProperty("TAndCAccepted")]
        public bool TNCAccepted
		{
			get => IsManaged ? GetBooleanValue(nameof(TNCAccepted)) : tncAccepted;
			set
			{
				if (!IsManaged)
				{
					tncAccepted = value;
					RaisePropertyChanged(nameof(TNCAccepted));
				}
				else
					SetBooleanValue(nameof(TNCAccepted), value);
			}
		}

        bool? revalidateAccount;


		/// <summary>
		/// Nullable, so null (no value received) stays distinct from false both in memory and in
		/// the stored column.
		/// </summary>
		public bool? RevalidateAccount
		{
			get => IsManaged ? GetNullableBooleanValue(nameof(RevalidateAccount)) : revalidateAccount;
			set
			{
				if (!IsManaged)
				{
					revalidateAccount = value;
					RaisePropertyChanged(nameof(RevalidateAccount));
				}
				else
					SetNullableBooleanValue(nameof(RevalidateAccount), value);
			}
		}

        bool cashOnlyEnabled;


		public bool CashOnlyEnabled
		{
			get => IsManaged ? GetBooleanValue(nameof(CashOnlyEnabled)) : cashOnlyEnabled;
			set
			{
				if (!IsManaged)
				{
					cashOnlyEnabled = value;
					RaisePropertyChanged(nameof(CashOnlyEnabled));
				}
				else
					SetBooleanValue(nameof(CashOnlyEnabled), value);
			}
		}


		/// <summary>
		/// Each read builds a new, unmanaged CustomerDetailsMain from the in-memory fields, so
		/// changing the result leaves this object unchanged. Null strings stay null through the ?.
		/// operator, and the property is kept out of JSON.
		/// </summary>
		[JsonIgnore]
		public CustomerDetailsMain CustomerDetailsMain => new CustomerDetailsMain
		{
			FirstName = FirstName?.Clone() as string,
			LastName = LastName?.Clone() as string,
			Email = Email?.Clone() as string,
			ContactNumber = ContactNumber?.Clone() as string,
			IsOpenAuthCustomer = IsOpenAuthCustomer,
			OAuthProviderUserID = OAuthProviderUserID?.Clone() as string,
			OAuthProviderType = OAuthProviderType,
			ContactIsdCode = ContactIsdCode?.Clone() as string,
			ContactIsoCode = ContactIsoCode?.Clone() as string
		};
	}
}
