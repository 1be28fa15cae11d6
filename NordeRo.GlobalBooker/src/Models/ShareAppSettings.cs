/*
 * Realm-persisted texts and links used when sharing the app by SMS, email, Facebook and Twitter,
 * plus a share title, body and promo code. Update merges a newer settings object into this one
 * field by field, and Clone yields an unmanaged copy holding the same nine values.
 */
using System;
using Realms;

namespace NordeRo.GlobalBooker.Models
{
    [Preserve(AllMembers = true)]
    public class ShareAppSettings : RealmObject, ICloneable
    {
        [Preserve]
        public ShareAppSettings() { }
        
        [Preserve]
        public string AppLinksPageUrl { get; set; }
        
        [Preserve]
        public string AppIconLink { get; set; }
        
        [Preserve]
        public string SMSText { get; set; }
        
        [Preserve]
        public string EmailText { get; set; }
        
        [Preserve]
        public string FaceBookText { get; set; }
        
        [Preserve]
        public string TwitterText { get; set; }
        
        [Preserve]
        public string ShareTextTitle { get; set; }
        
        [Preserve]
        public string ShareTextBody { get; set; }
        
        [Preserve]
        public string SharePromoCode { get; set; }

        /// <summary>
        /// Each field is assigned only when its ordinal value differs, so unchanged fields are not
        /// rewritten. Two nulls compare equal and are skipped, while a null on one side counts as a
        /// change, so a null incoming value clears the field. No transaction is opened here: for a
        /// Realm-managed instance the caller must already be in a write, and shareAppSettings must
        /// not be null.
        /// </summary>
        public void Update(ShareAppSettings shareAppSettings)
        {
            // The comparison is ordinal, so "Text" and "text" differ and a change of case alone is
            // written.
            if (string.CompareOrdinal(AppLinksPageUrl, shareAppSettings.AppLinksPageUrl) != 0)
                AppLinksPageUrl = shareAppSettings.AppLinksPageUrl?.Clone() as string;

            if (string.CompareOrdinal(AppIconLink, shareAppSettings.AppIconLink) != 0)
                AppIconLink = shareAppSettings.AppIconLink?.Clone() as string;

            if (string.CompareOrdinal(SMSText, shareAppSettings.SMSText) != 0)
                SMSText = shareAppSettings.SMSText?.Clone() as string;

            if (string.CompareOrdinal(EmailText, shareAppSettings.EmailText) != 0)
                EmailText = shareAppSettings.EmailText?.Clone() as string;

            if (string.CompareOrdinal(FaceBookText, shareAppSettings.FaceBookText) != 0)
                FaceBookText = shareAppSettings.FaceBookText?.Clone() as string;

            if (string.CompareOrdinal(TwitterText, shareAppSettings.TwitterText) != 0)
                TwitterText = shareAppSettings.TwitterText?.Clone() as string;

            if (string.CompareOrdinal(ShareTextTitle, shareAppSettings.ShareTextTitle) != 0)
                ShareTextTitle = shareAppSettings.ShareTextTitle?.Clone() as string;

            if (string.CompareOrdinal(ShareTextBody, shareAppSettings.ShareTextBody) != 0)
                ShareTextBody = shareAppSettings.ShareTextBody?.Clone() as string;

            if (string.CompareOrdinal(SharePromoCode, shareAppSettings.SharePromoCode) != 0)
                SharePromoCode = shareAppSettings.SharePromoCode?.Clone() as string;
        }
        
        /// <summary>
        /// Copies all nine fields into a new object that no Realm manages, so it can be read or
        /// edited outside a transaction.
        /// </summary>
        public object Clone()
        {
            return new ShareAppSettings{
                AppLinksPageUrl = AppLinksPageUrl?.Clone() as string,
                AppIconLink = AppIconLink?.Clone() as string,
                SMSText = SMSText?.Clone() as string,
                EmailText = EmailText?.Clone() as string,
                FaceBookText = FaceBookText?.Clone() as string,
                TwitterText = TwitterText?.Clone() as string,
                ShareTextTitle = ShareTextTitle?.Clone() as string,
                ShareTextBody = ShareTextBody?.Clone() as string,
                SharePromoCode = SharePromoCode?.Clone() as string
            };
        }
    }
}
