/*
 * Holds a customer's name, contact and OAuth identity as a Realm object whose every field is
 * persisted, unlike the in-memory copies on CustomerDetails. Each property uses a backing field
 * plus a change notification while the object is unmanaged, and the Realm column of the same name
 * once it is managed. Clone returns a new unmanaged object with the same values, so a copy can be
 * edited or added to a Realm without touching the source.
 */
using System;
using Newtonsoft.Json;
using Realms;

namespace NordeRo.GlobalBooker.Models
{
	/// <summary>
	/// Properties are read and written by name in the Realm accessors, so renaming one also renames
	/// its column.
	/// </summary>
	public class CustomerDetailsMain: RealmObject, ICloneable
	{
        string firstName;

        public string FirstName
        {
            get => IsManaged ? GetStringValue(nameof(FirstName)) : firstName;
            set
            {
                if (!IsManaged)
                {
                    firstName = value;
                    RaisePropertyChanged(nameof(FirstName));
                }
                else
                    SetStringValue(nameof(FirstName), value);
            }
        }

        string lastName;


		public string LastName
		{
			get => IsManaged ? GetStringValue(nameof(LastName)) : lastName;
			set
			{
				if (!IsManaged)
				{
					lastName = value;
					RaisePropertyChanged(nameof(LastName));
				}
				else
					SetStringValue(nameof(LastName), value);
			}
		}

        string email;


		public string Email
		{
			get => IsManaged ? GetStringValue(nameof(Email)) : email;
			set
			{
				if (!IsManaged)
				{
					email = value;
					RaisePropertyChanged(nameof(Email));
				}
				else
					SetStringValue(nameof(Email), value);
			}
		}

        string contactNumber;


		public string ContactNumber
		{
			get => IsManaged ? GetStringValue(nameof(ContactNumber)) : contactNumber;
			set
			{
				if (!IsManaged)
				{
					contactNumber = value;
					RaisePropertyChanged(nameof(ContactNumber));
				}
				else
					SetStringValue(nameof(ContactNumber), value);
			}
		}

        bool isOpenAuthCustomer;


		public bool IsOpenAuthCustomer
		{
			get => IsManaged ? GetBooleanValue(nameof(IsOpenAuthCustomer)) : isOpenAuthCustomer;
			set
			{
				if (!IsManaged)
				{
					isOpenAuthCustomer = value;
					RaisePropertyChanged(nameof(IsOpenAuthCustomer));
				}
				else
					SetBooleanValue(nameof(IsOpenAuthCustomer), value);
			}
		}

        string oAuthProviderUserID;


		public string OAuthProviderUserID
		{
			get => IsManaged ? GetStringValue(nameof(OAuthProviderUserID)) : oAuthProviderUserID;
			set
			{
				if (!IsManaged)
				{
					oAuthProviderUserID = value;
					RaisePropertyChanged(nameof(OAuthProviderUserID));
				}
				else
					SetStringValue(nameof(OAuthProviderUserID), value);
			}
		}

		/// <summary>
		/// Stored integer form of the provider type; it is kept out of JSON, and OAuthProviderType
		/// is the enum view of it.
		/// </summary>
		int oAuthProviderTypeInt;
		[JsonIgnore]
		public int OAuthProviderTypeInt
		{
			// The RealmInteger returned by the accessor is cast back to a plain int.
			get => IsManaged ? (int)GetRealmIntegerValue<int>(nameof(OAuthProviderTypeInt)) : oAuthProviderTypeInt;
			set
			{
				if (!IsManaged)
				{
					oAuthProviderTypeInt = value;
					RaisePropertyChanged(nameof(OAuthProviderTypeInt));
				}
				else
					SetRealmIntegerValue<int>(nameof(OAuthProviderTypeInt), value);
			}
		}

		/// <summary>
		/// Ignored by Realm because the value already lives in OAuthProviderTypeInt; for example,
		/// setting an enum member whose value is 2 stores 2 there.
		/// </summary>
		[Ignored]
		public OAuthProviderType OAuthProviderType
		{
			get => (OAuthProviderType)OAuthProviderTypeInt;
			set => OAuthProviderTypeInt = (int)value;
		}

        string contactIsdCode;


		/// <summary>
		/// The JSON key is ContactISDCode, and Realm stores the value under the property name
		/// ContactIsdCode.
		/// </summary>
		[JsonProperty("ContactISDCode")]
		public string ContactIsdCode
		{
			get => IsManaged ? GetStringValue(nameof(ContactIsdCode)) : contactIsdCode;
			set
			{
				if (!IsManaged)
				{
					contactIsdCode = value;
					RaisePropertyChanged(nameof(ContactIsdCode));
				}
				else
					SetStringValue(nameof(ContactIsdCode), value);
			}
		}

        string contactIsoCode;


		[JsonProperty("ContactISOCode")]
		public string ContactIsoCode
		{
			get => IsManaged ? GetStringValue(nameof(ContactIsoCode)) : contactIsoCode;
			set
			{
				if (!IsManaged)
				{
					contactIsoCode = value;
					RaisePropertyChanged(nameof(ContactIsoCode));
				}
				else
					SetStringValue(nameof(ContactIsoCode), value);
			}
		}

		/// <summary>
		/// The copy is always unmanaged, even when this object is managed, because its values are
		/// read through the getters into a fresh instance; null strings are copied as null.
		/// </summary>
		public object Clone()
		{
			return new CustomerDetailsMain()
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
}
