/*
 * Stores the current promotion list in Realm as JSON text, together with its data stamp, and
 * rebuilds the objects on each read. The constructor and Update copy data only when the response
 * reports it is out of sync. Update does this inside a Realm write transaction.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Realms;
using NordeRo.GlobalBooker.ResponseData;

namespace NordeRo.GlobalBooker.Models
{
	public class ActiveBookingPromoCodes : RealmObject
	{
		[Ignored]
		public IList<CurrentPromoCode> CurrentPromotions
		{
			get
			{
				// Each read deserializes afresh. A null, empty or blank string gives an empty
				// list, while stored text "null" (written when Data was null) gives null.
				return string.IsNullOrWhiteSpace(CurrentPromotionsJson) ?
					new List<CurrentPromoCode>() :
					JsonConvert.DeserializeObject<CurrentPromoCode[]>(CurrentPromotionsJson);
			}
		}

		public string CurrentPromotionsJson { get; set; }
		public string CurrentPromotionsDataStamp { get; set; }

		public ActiveBookingPromoCodes()
		{
		}

		public ActiveBookingPromoCodes(DataStampedResponse<List<CurrentPromoCode>> currentPromotions)
		{
			if (currentPromotions.InSync == DataStampedResponse<List<CurrentPromoCode>>.InSyncCode.No)
			{
				CurrentPromotionsDataStamp = currentPromotions.DataStamp?.Clone() as string;
				CurrentPromotionsJson = JsonConvert.SerializeObject(currentPromotions?.Data);
			}
		}

		public void Update(DataStampedResponse<List<CurrentPromoCode>> currentPromotions, Realm realm)
		{
			if (currentPromotions.InSync == DataStampedResponse<List<CurrentPromoCode>>.InSyncCode.No)
			{
				using (var t = realm.BeginWrite())
				{
					CurrentPromotionsDataStamp = currentPromotions.DataStamp?.Clone() as string;
					CurrentPromotionsJson = JsonConvert.SerializeObject(currentPromotions?.Data);

					t.Commit();
				}
			}
		}
	}
}
