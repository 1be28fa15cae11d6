/*
 * Six members are DataStampedResponse sections, one for each stamp that ConfigurationRequestData
 * sends, so the app can keep its cached copy when InSync is Yes and take the new data and stamp
 * when it is No. All other members are plain values with no stamp of their own, so each reply
 * carries them in full.
 */
using System.Collections.Generic;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    /// <summary>
    /// The app's configuration for its system group.
    /// </summary>
    public class ConfigurationResponseData
    {
        public bool FacebookLoginEnabled { get; set; }
        /// <summary>
        /// Its stamp goes back as DisclaimerDataStamp; TermsAndConditions below pairs with
        /// TermsAndConditionsDataStamp in the same way.
        /// </summary>
        public DataStampedResponse<string> Disclaimer { get; set; }
        public DataStampedResponse<string> TermsAndConditions { get; set; }
        /// <summary>
        /// Both zoom levels are whole numbers, one for the home screen and one for the booking
        /// accept screen.
        /// </summary>
        public int DefaultHomeScreenZoomLevel { get; set; }
        public int DefaultBookingAcceptZoomLevel { get; set; }
        public bool PromocodeEnabled { get; set; }
        public string TermsAndConditionsUrl { get; set; }
        public string PrivacyPolicyUrl { get; set; }
        public bool ShowConfirmBookingMessage { get; set; }
        /// <summary>
        /// A stamped list; when InSync is Yes, the app keeps the list it cached before.
        /// </summary>
        public DataStampedResponse<List<BookingFeature>> BookingFeatures { get; set; }
        public bool ForceRateLastCompletedBooking { get; set; }
        public string TipLabel { get; set; }
        public double RequiredAccuracy { get; set; }
        /// <summary>
        /// The feedback and promotion option lists are stamped separately, so either one can change
        /// without the other being resent.
        /// </summary>
        public DataStampedResponse<List<NameIdentifierPair>> DriverRatingFeedbackOptions { get; set; }
        public DataStampedResponse<List<NameIdentifierPair>> DriverRatingPromotionOptions { get; set; }
        public string CarLabel { get; set; }
        public MapProvider DefaultMapProvider { get; set; }
        public PlacesProvider DefaultHomePlacesProvider { get; set; }
        public PlacesProvider DefaultRoamingPlacesProvider { get; set; }
        public bool RoamingEnabled { get; set; }
        /// <summary>
        /// A stamped text, while RidePayEnabled is a plain flag sent every time.
        /// </summary>
        public DataStampedResponse<string> RidePayDisplayText { get; set; }
        public bool RidePayEnabled { get; set; }
        public bool DisplayDriverPhoto { get; set; }
        public string GoogleClientID { get; set; }
        public string GooglePrivateKey { get; set; }
        public bool MapRoutingEnabled { get; set; }
        public string WidePickupMessage { get; set; }
        public int NearestCarEstimatedKmDistanceMultiplier { get; set; }
        public string ServiceFeeLink { get; set; }
        public string UrlShortenerAPIKey { get; set; }
        public string FieldNameTip { get; set; }
        public string GoogleBrowserAPIKey { get; set; }
        public bool IsSMSVerificationEnabled { get; set; }
        public bool RidePayPromocodeEnabled { get; set; }
        public bool FixedPriceEnabled { get; set; }
        public bool PromptUserToChangeToFixedPrice { get; set; }
        public bool SplitPayEnabled { get; set; }
        public bool TrackLorlaZaEnabled { get; set; }
        public bool DataFieldsEnabled { get; set; }
        /// <summary>
        /// Held as text, like AppVersion in the request; comparing versions needs parsing, because
        /// ordinal string order puts "10.0" before "9.0".
        /// </summary>
        public string AndroidMinVersion { get; set; }
        public string ForcedAppUpdateMessage { get; set; }
        public string NewAppUpdateMessage { get; set; }
        public string PoorGPSServiceRequestMessage { get; set; }
        public bool ParentTrackerPrivacyPolicyEnabled { get; set; }
        public string ParentTrackerPrivacyPolicyMessage { get; set; }
    }
}
