/*
 * Describes one promotion code and formats its title, expiry text and validity for display. Expiry
 * text uses the last known location's time zone and Android string resources, so these getters
 * need a running Android context.
 */
using System;
using System.Text;
using NordeRo.GlobalBooker.Utils;
using Newtonsoft.Json;
using Realms;

namespace NordeRo.GlobalBooker.Models
{
    public class CustomerPromocode
    {      
        public string Identifier { get; set; }

        public string PromotionCode { get; set; }

        public string Detail { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public string Title
        {
            get
            {
                // When Identifier is set, Detail is used as the title; otherwise PromotionCode is
                // used. Either way a blank value becomes an empty string, so { Identifier = "x",
                // Detail = null } gives "".
                return !string.IsNullOrWhiteSpace(Identifier) ? (!string.IsNullOrWhiteSpace(Detail) ? Detail : string.Empty) :
                         (!string.IsNullOrWhiteSpace(PromotionCode) ? PromotionCode : string.Empty);
            }
        }

        [Ignored]
        public DateTime? ExpiryDateUTC { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public string SubTitleTitle
        {
            get
            {
                // Empty when there is no expiry date; otherwise the text uses the expire resource
                // if the date falls today in that time zone, and expire_on if not, followed by the
                // localized date.
                return !ExpiryDateUTC.HasValue
                    ? string.Empty
                    : (Utils.Utils.Instance.IsToday(GlobalBookerModel.Instance.LastLocationTimeZone, ExpiryDateUTC.Value)
                        ? (Android.App.Application.Context.Resources.GetString(Resource.String.expire) + " "
                            + LocalExpiryDate)
                        : (Android.App.Application.Context.Resources.GetString(Resource.String.expire_on)
                        + " " + LocalExpiryDate));
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public string LocalExpiryDate => !ExpiryDateUTC.HasValue
                    ? string.Empty
                    : Utils.Utils.Instance.FriendlyLocalDateTime(GlobalBookerModel.Instance.LastLocationTimeZone, ExpiryDateUTC.Value);

        /// <summary>
        /// The expiry must be strictly later than date, so a code expiring exactly at date is
        /// invalid; a code with no expiry date is always valid.
        /// </summary>
        public bool IsValidForDate(DateTime date)
        {
            if (ExpiryDateUTC.HasValue)
                return DateTime.Compare(ExpiryDateUTC.Value, date) > 0;
            else
                return true;
        }

        public override string ToString()
        {
            return PromotionCode;
        }
    }
}
