/*
 * Stores server-supplied feature flags and one interval in a Realm object. Clone gives a detached
 * copy with the same values. Update copies every value from another instance into this one inside
 * a single Realm write transaction, so the change is saved in one step.
 */
using Newtonsoft.Json;
using Realms;
using System;

namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// Application settings fetched from the web service layer (i.e. these apply to every user device).
    /// (<seealso cref="AppServiceSettings"/>)
    /// </summary>
	[Preserve(AllMembers = true)]
    public class AppSettingsHost : RealmObject, ICloneable
    {
		public bool ShowAccountBookingOption { get; set; }
        public bool CallOnApproachEnabled { get; set; }
        public bool SMSOnApproachEnabled { get; set; }
        /// <summary>
        /// Binds to the JSON key CCPaymentGatewayEnabled rather than to the longer property name.
        /// </summary>
        [JsonProperty("CCPaymentGatewayEnabled")]
        public bool CreditCardPaymentGatewayEnabled { get; set; }
        public bool PreAuthoriseCreditCard { get; set; }

        /// <summary>
        /// When <see langword="true"/> the app will display the promotion code field in the booking UI.
        /// </summary>
		public bool PromotionCodesEnabled { get; set; }

		public int PaybackCreditStatusUpdateInterval { get; set; }
        public bool PushNotificationEnabled { get; set; }
        public bool CallDriverEnabled { get; set; }
        public bool SMSDriverEnabled { get; set; }
        public bool PreferredDriverEnabled { get; set; }

        /// <summary>
        /// The copy is created with new and is not added to any realm, so it can be read or changed
        /// without a write transaction.
        /// </summary>
        public object Clone()
        {
            var clone = new AppSettingsHost
            {
				ShowAccountBookingOption = ShowAccountBookingOption,
                CallOnApproachEnabled = CallOnApproachEnabled,
                SMSOnApproachEnabled = SMSOnApproachEnabled,
                CreditCardPaymentGatewayEnabled = CreditCardPaymentGatewayEnabled,
                PreAuthoriseCreditCard = PreAuthoriseCreditCard,
                PromotionCodesEnabled = PromotionCodesEnabled,
				PaybackCreditStatusUpdateInterval = PaybackCreditStatusUpdateInterval,
                PushNotificationEnabled = PushNotificationEnabled,
                CallDriverEnabled = CallDriverEnabled,
                SMSDriverEnabled = SMSDriverEnabled,
                PreferredDriverEnabled = PreferredDriverEnabled
            };

            return clone;
        }

        /// <summary>
        /// The settings argument is not checked for null; a null one throws on the first read,
        /// after the transaction has begun.
        /// </summary>
        public void Update(AppSettingsHost settings, Realm realm)
        {
            // Realm lets a managed object's properties be set only inside a write transaction.
            // Disposing it without a commit, as when an exception leaves the block, discards every
            // change already made.
            using (var transaction = realm.BeginWrite())
            {
                ShowAccountBookingOption = settings.ShowAccountBookingOption;
                CallOnApproachEnabled = settings.CallOnApproachEnabled;
                SMSOnApproachEnabled = settings.SMSOnApproachEnabled;
                CreditCardPaymentGatewayEnabled = settings.CreditCardPaymentGatewayEnabled;
                PreAuthoriseCreditCard = settings.PreAuthoriseCreditCard;
                PromotionCodesEnabled = settings.PromotionCodesEnabled;
                PaybackCreditStatusUpdateInterval = settings.PaybackCreditStatusUpdateInterval;
                PushNotificationEnabled = settings.PushNotificationEnabled;
                CallDriverEnabled = settings.CallDriverEnabled;
                SMSDriverEnabled = settings.SMSDriverEnabled;
                PreferredDriverEnabled = settings.PreferredDriverEnabled;
                // The commit comes after all eleven assignments, so the stored object never holds
                // a mix of old and new values.
                transaction.Commit();
            }
        }
    }
}
