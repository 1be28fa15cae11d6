/*
 * Caches a customer's promotion codes in Realm as a single JSON string, together with the data
 * stamp of the response it came from. The constructor and Update only overwrite the cache when the
 * response reports that it is out of sync, and CustomerPromocodes parses the stored JSON back into
 * objects each time it is read.
 */
using Newtonsoft.Json;
using Realms;
using System.Collections.Generic;
using NordeRo.GlobalBooker.ResponseData;

namespace NordeRo.GlobalBooker.Models
{
	public class CustomerPromoCodes : RealmObject
	{
		/// <summary>
		/// Deserialized again on every read, so each call returns a new list; a null, empty or
		/// whitespace JSON string yields an empty list rather than null.
		/// </summary>
		[Ignored]
		public IList<CustomerPromocode> CustomerPromocodes =>
			string.IsNullOrWhiteSpace(CustomerPromocodesJson)
				? (IList<CustomerPromocode>)new List<CustomerPromocode>()
				: JsonConvert.DeserializeObject<CustomerPromocode[]>(CustomerPromocodesJson);

        string customerPromocodesJson;


		public string CustomerPromocodesJson
		{
			get => IsManaged ? GetStringValue(nameof(CustomerPromocodesJson)) : customerPromocodesJson;
			set
			{
				if (!IsManaged)
				{
					customerPromocodesJson = value;
					RaisePropertyChanged(nameof(CustomerPromocodesJson));
				}
				else
					SetStringValue(nameof(CustomerPromocodesJson), value);
			}
		}

        string customerPromocodesDataStamp;


		public string CustomerPromocodesDataStamp
		{
			get => IsManaged ? GetStringValue(nameof(CustomerPromocodesDataStamp)) : customerPromocodesDataStamp;
			set
			{
				if (!IsManaged)
				{
					customerPromocodesDataStamp = value;
					RaisePropertyChanged(nameof(CustomerPromocodesDataStamp));
				}
				else
					SetStringValue(nameof(CustomerPromocodesDataStamp), value);
			}
		}

		public CustomerPromoCodes()
		{
		}

		/// <summary>
		/// Copies data only when InSync is No; for any other code both stored values stay null, so
		/// CustomerPromocodes returns an empty list.
		/// </summary>
		public CustomerPromoCodes(DataStampedResponse<List<CustomerPromocode>> customerPromocode)
		{
			if (customerPromocode.InSync == DataStampedResponse<List<CustomerPromocode>>.InSyncCode.No)
			{
				CustomerPromocodesDataStamp = customerPromocode.DataStamp?.Clone() as string;
				CustomerPromocodesJson = JsonConvert.SerializeObject(customerPromocode?.Data);
			}
		}

		/// <summary>
		/// Same in-sync check as the constructor, but the two setters run inside a write
		/// transaction on the given realm, so both values are committed together.
		/// </summary>
		public void Update(DataStampedResponse<List<CustomerPromocode>> customerPromocode, Realms.Realm realm)
		{
			if(customerPromocode.InSync == DataStampedResponse<List<CustomerPromocode>>.InSyncCode.No)
			{
				using (var trans = realm.BeginWrite())
				{
					CustomerPromocodesDataStamp = customerPromocode.DataStamp?.Clone() as string;
					CustomerPromocodesJson = JsonConvert.SerializeObject(customerPromocode?.Data);
					trans.Commit();

                }
			}
		}
	}
}
