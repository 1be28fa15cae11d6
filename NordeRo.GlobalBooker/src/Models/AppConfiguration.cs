/*
 * Holds the app's configuration sent by the server as one object that Realm persists, built from a
 * ConfigurationResponseData reply. Lists and enum values are not stored directly. They are kept as
 * JSON text or enum names in string properties, and read-only [Ignored] properties turn that text
 * back into typed values on every read. The constructor copies every field from a reply.
 * UpdateDetails overwrites the fields inside one write transaction through the realm passed in,
 * but replaces the data-stamped sections only when the reply marks them as out of sync.
 */
using System;
using System.Collections.Generic;
using NordeRo.GlobalBooker.ResponseData;
using Newtonsoft.Json;
using Realms;

namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// Because it inherits RealmObject, its public auto-properties of supported types are persisted
    /// as columns. Members marked [Ignored] are skipped and live only in memory.
    /// </summary>
    public class AppConfiguration : RealmObject
    {
        public bool FacebookLoginEnabled { get; set; }
        /// <summary>
        /// Each ...DataStamp string is saved beside its section's data and is always replaced
        /// together with it. UpdateDetails leaves both untouched unless the reply's InSync code for
        /// that section is No, so the stamp always matches the data currently stored.
        /// </summary>
        public string DisclaimerDataStamp { get; set; }
        public string Disclaimer { get; set; }
        public string TermsAndConditionsDataStamp { get; set; }
        public string TermsAndConditions { get; set; }
        public int DefaultHomeScreenZoomLevel { get; set; }
        public int DefaultBookingAcceptZoomLevel { get; set; }
        public bool PromocodeEnabled { get; set; }
        public string TermsAndConditionsUrl { get; set; }
        public string PrivacyPolicyUrl { get; set; }
        public bool ShowConfirmBookingMessage { get; set; }
        public string BookingFeaturesDataStamp { get; set; }
        /// <summary>
        /// Parses BookingFeaturesJson on every read, so each access returns a new list and changes
        /// made to that list are never saved. Null, empty or whitespace JSON gives an empty list.
        /// When the reply carried no data, the stored text is the JSON literal null, which is not
        /// whitespace and deserializes to null rather than to an empty list.
        /// </summary>
        [Ignored]
        public List<BookingFeature> BookingFeatures => (!string.IsNullOrWhiteSpace(BookingFeaturesJson))
            ? JsonConvert.DeserializeObject<List<BookingFeature>>(BookingFeaturesJson)
            : new List<BookingFeature>();
        /// <summary>
        /// This is the persisted source for BookingFeatures. It is only written with serialized
        /// reply data, in the constructor and in UpdateDetails.
        /// </summary>
        public string BookingFeaturesJson { get; set; }
        public bool ForceRateLastCompletedBooking { get; set; }
        public string TipLabel { get; set; }
        public double RequiredAccuracy { get; set; }
        public string DriverRatingFeedbackOptionsDataStamp { get; set; }
        /// <summary>
        /// Works like BookingFeatures, but the JSON is read as an array. The IList returned when
        /// JSON is present is fixed-size, so Add or Remove throw NotSupportedException. The
        /// fallback for blank JSON is an ordinary growable List.
        /// </summary>
        [Ignored]
        public IList<NameIdentifierPair> DriverRatingFeedbackOptions => (!string.IsNullOrWhiteSpace(DriverRatingFeedbackOptionsJson))
            ? JsonConvert.DeserializeObject<NameIdentifierPair[]>(DriverRatingFeedbackOptionsJson)
            : new List<NameIdentifierPair>();
        public string DriverRatingFeedbackOptionsJson { get; set; }
        public string DriverRatingPromotionOptionsDataStamp { get; set; }
        /// <summary>
        /// Built like DriverRatingFeedbackOptions from its own JSON property. It has the same
        /// difference between the array returned when parsed and the list returned when the JSON is
        /// blank.
        /// </summary>
        [Ignored]
        public IList<NameIdentifierPair> DriverRatingPromotionOptions => (!string.IsNullOrWhiteSpace(DriverRatingPromotionOptionsJson))
            ? JsonConvert.DeserializeObject<NameIdentifierPair[]>(DriverRatingPromotionOptionsJson)
            : new List<NameIdentifierPair>();
        public string DriverRatingPromotionOptionsJson { get; set; }
        public string CarLabel { get; set; }
        /// <summary>
        /// Enum values are persisted by member name in these private strings, and the matching
        /// [Ignored] properties call Enum.Parse on each read. A name that is null, as after the
        /// parameterless constructor, or that is not a member of the enum makes the read throw.
        /// Example: a reply whose DefaultMapProvider is a defined member stores that member's name,
        /// and reading DefaultMapProvider returns the same member.
        /// </summary>
        private string DefaultMapProviderString { get; set; }
        [Ignored]
        public MapProvider DefaultMapProvider => (MapProvider)Enum.Parse(typeof(MapProvider), DefaultMapProviderString);
        private string DefaultHomePlacesProviderString { get; set; }
        [Ignored]
        public PlacesProvider DefaultHomePlacesProvider => (PlacesProvider)Enum.Parse(typeof(PlacesProvider), DefaultHomePlacesProviderString);
        private string DefaultRoamingPlacesProviderString { get; set; }
        [Ignored]
        public PlacesProvider DefaultRoamingPlacesProvider => (PlacesProvider)Enum.Parse(typeof(PlacesProvider), DefaultRoamingPlacesProviderString);
        public bool RoamingEnabled { get; set; }
        public string RidePayDisplayTextDataStamp { get; set; }
        public string RidePayDisplayText { get; set; }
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
        public string AndroidMinVersion { get; set; }
        public string ForcedAppUpdateMessage { get; set; }
        public string NewAppUpdateMessage { get; set; }

        public string PoorGPSServiceRequestMessage { get; set; }

        public bool ParentTrackerPrivacyPolicyEnabled { get; set; }

        public string ParentTrackerPrivacyPolicyMessage { get; set; }

        /// <summary>Identifies the application on the platform; no reply of this app fills it.</summary>
        [Ignored]
        public string ApplicationId { get; set; }

        /// <summary>Operating hours per day type for later pickups; no reply of this app fills them.</summary>
        [Ignored]
        public IList<OperatingHours> OperatingHours { get; } = new List<OperatingHours>();

        /// <summary>
        /// For RealmObjects
        /// </summary>
        public AppConfiguration() { }

        /// <summary>
        /// Copies every field of the reply with no InSync checks, so each data-stamped section is
        /// taken as sent. Missing strings or sections become null through the ?. chains.
        /// Enum.GetName returns null for a value that is not a defined member, which later makes
        /// the provider properties throw.
        /// </summary>
        public AppConfiguration(ConfigurationResponseData appConfig) 
        {
            FacebookLoginEnabled = appConfig.FacebookLoginEnabled;
            DisclaimerDataStamp = (appConfig.Disclaimer?.DataStamp?.Clone()) as string;
            Disclaimer = (appConfig.Disclaimer?.Data?.Clone()) as string;
            TermsAndConditionsDataStamp = (appConfig.TermsAndConditions?.DataStamp?.Clone()) as string;
            TermsAndConditions = (appConfig.TermsAndConditions?.Data?.Clone()) as string;
            DefaultHomeScreenZoomLevel = appConfig.DefaultHomeScreenZoomLevel;
            DefaultBookingAcceptZoomLevel = appConfig.DefaultBookingAcceptZoomLevel;
            PromocodeEnabled = appConfig.PromocodeEnabled;
            TermsAndConditionsUrl = (appConfig.TermsAndConditionsUrl?.Clone()) as string;
            PrivacyPolicyUrl = (appConfig.PrivacyPolicyUrl?.Clone()) as string;
            ShowConfirmBookingMessage = appConfig.ShowConfirmBookingMessage;
            BookingFeaturesDataStamp = (appConfig.BookingFeatures?.DataStamp?.Clone()) as string;
            // SerializeObject runs even when BookingFeatures or its Data is null, and then stores
            // the text null instead of a blank string.
            BookingFeaturesJson = JsonConvert.SerializeObject(appConfig.BookingFeatures?.Data);
            ForceRateLastCompletedBooking = appConfig.ForceRateLastCompletedBooking;
            TipLabel = (appConfig.TipLabel?.Clone()) as string;
            RequiredAccuracy = appConfig.RequiredAccuracy;
            DriverRatingFeedbackOptionsDataStamp = (appConfig.DriverRatingFeedbackOptions?.DataStamp?.Clone()) as string;
            DriverRatingFeedbackOptionsJson = JsonConvert.SerializeObject(appConfig.DriverRatingFeedbackOptions?.Data);
            DriverRatingPromotionOptionsDataStamp = (appConfig.DriverRatingPromotionOptions?.DataStamp?.Clone()) as string;
            DriverRatingPromotionOptionsJson = JsonConvert.SerializeObject(appConfig.DriverRatingPromotionOptions?.Data);
            CarLabel = (appConfig.CarLabel?.Clone()) as string;
            DefaultMapProviderString = Enum.GetName(typeof(MapProvider), appConfig.DefaultMapProvider);
            DefaultHomePlacesProviderString = Enum.GetName(typeof(PlacesProvider), appConfig.DefaultHomePlacesProvider);
            DefaultRoamingPlacesProviderString = Enum.GetName(typeof(PlacesProvider), appConfig.DefaultRoamingPlacesProvider);
            RoamingEnabled = appConfig.RoamingEnabled;
            RidePayDisplayTextDataStamp = (appConfig.RidePayDisplayText?.DataStamp?.Clone()) as string;
            RidePayDisplayText = (appConfig.RidePayDisplayText?.Data?.Clone()) as string;
            RidePayEnabled = appConfig.RidePayEnabled;
            DisplayDriverPhoto = appConfig.DisplayDriverPhoto;
            GoogleClientID = (appConfig.GoogleClientID?.Clone()) as string;
            GooglePrivateKey = (appConfig.GooglePrivateKey?.Clone()) as string;
            MapRoutingEnabled = appConfig.MapRoutingEnabled;
            WidePickupMessage = (appConfig.WidePickupMessage?.Clone()) as string;
            NearestCarEstimatedKmDistanceMultiplier = appConfig.NearestCarEstimatedKmDistanceMultiplier;
            ServiceFeeLink = (appConfig.ServiceFeeLink?.Clone()) as string;
            UrlShortenerAPIKey = (appConfig.UrlShortenerAPIKey?.Clone()) as string;
            FieldNameTip = (appConfig.FieldNameTip?.Clone()) as string;
            GoogleBrowserAPIKey = (appConfig.GoogleBrowserAPIKey?.Clone()) as string;
            IsSMSVerificationEnabled = appConfig.IsSMSVerificationEnabled;
            RidePayPromocodeEnabled = appConfig.RidePayPromocodeEnabled;
            FixedPriceEnabled = appConfig.FixedPriceEnabled;
            PromptUserToChangeToFixedPrice = appConfig.PromptUserToChangeToFixedPrice;
            SplitPayEnabled = appConfig.SplitPayEnabled;
            TrackLorlaZaEnabled = appConfig.TrackLorlaZaEnabled;
            DataFieldsEnabled = appConfig.DataFieldsEnabled;
            AndroidMinVersion = (appConfig.AndroidMinVersion?.Clone()) as string;
            ForcedAppUpdateMessage = (appConfig.ForcedAppUpdateMessage?.Clone()) as string;
            NewAppUpdateMessage = (appConfig.NewAppUpdateMessage?.Clone()) as string;
            PoorGPSServiceRequestMessage = (appConfig.PoorGPSServiceRequestMessage?.Clone()) as string;

            ParentTrackerPrivacyPolicyEnabled = appConfig.ParentTrackerPrivacyPolicyEnabled;
            ParentTrackerPrivacyPolicyMessage = (appConfig.ParentTrackerPrivacyPolicyMessage?.Clone()) as string;
        }

        /// <summary>
        /// Applies a newer reply to this object. Plain values and strings without a stamp are
        /// overwritten every time, including with null when the reply lacks them. The five
        /// data-stamped sections change only when their InSync code is No.
        /// </summary>
        public void UpdateDetails(ConfigurationResponseData appConfig, Realm realm)
        {
            // All assignments happen in one write. If any of them throws before Commit, disposing
            // the transaction discards the partial changes, so the stored configuration is not
            // left half updated.
            using (var transaction = realm.BeginWrite())
            {
                FacebookLoginEnabled = appConfig.FacebookLoginEnabled;
                // A null section makes this lifted comparison false, so a reply that omits
                // Disclaimer keeps the stored text and stamp. Example: InSync Yes with null Data
                // keeps the old disclaimer, while InSync No with null Data clears it to null.
                if (appConfig.Disclaimer?.InSync == DataStampedResponse<string>.InSyncCode.No)
                {
                    DisclaimerDataStamp = (appConfig.Disclaimer?.DataStamp?.Clone()) as string;
                    Disclaimer = (appConfig.Disclaimer?.Data?.Clone()) as string;
                }
                if (appConfig.TermsAndConditions?.InSync == DataStampedResponse<string>.InSyncCode.No)
                {
                    TermsAndConditionsDataStamp = (appConfig.TermsAndConditions?.DataStamp?.Clone()) as string;
                    TermsAndConditions = (appConfig.TermsAndConditions?.Data?.Clone()) as string;
                }
                DefaultHomeScreenZoomLevel = appConfig.DefaultHomeScreenZoomLevel;
                DefaultBookingAcceptZoomLevel = appConfig.DefaultBookingAcceptZoomLevel;
                PromocodeEnabled = appConfig.PromocodeEnabled;
                TermsAndConditionsUrl = (appConfig.TermsAndConditionsUrl?.Clone()) as string;
                PrivacyPolicyUrl = (appConfig.PrivacyPolicyUrl?.Clone()) as string;
                ShowConfirmBookingMessage = appConfig.ShowConfirmBookingMessage;
                // The stored JSON is replaced only when this section is out of sync. Otherwise
                // BookingFeatures keeps returning the list saved by an earlier reply.
                if (appConfig.BookingFeatures?.InSync == DataStampedResponse<List<BookingFeature>>.InSyncCode.No)
                {
                    BookingFeaturesDataStamp = (appConfig.BookingFeatures?.DataStamp?.Clone()) as string;
                    BookingFeaturesJson = JsonConvert.SerializeObject(appConfig.BookingFeatures?.Data);
                }
                ForceRateLastCompletedBooking = appConfig.ForceRateLastCompletedBooking;
                TipLabel = (appConfig.TipLabel?.Clone()) as string;
                RequiredAccuracy = appConfig.RequiredAccuracy;
                // Each rating section is checked separately, so one can be replaced while the
                // other keeps its earlier JSON and stamp.
                if (appConfig.DriverRatingFeedbackOptions?.InSync == DataStampedResponse<List<NameIdentifierPair>>.InSyncCode.No)
                {
                    DriverRatingFeedbackOptionsDataStamp = (appConfig.DriverRatingFeedbackOptions?.DataStamp?.Clone()) as string;
                    DriverRatingFeedbackOptionsJson = JsonConvert.SerializeObject(appConfig.DriverRatingFeedbackOptions?.Data);
                }
                if (appConfig.DriverRatingPromotionOptions?.InSync == DataStampedResponse<List<NameIdentifierPair>>.InSyncCode.No)
                {
                    DriverRatingPromotionOptionsDataStamp = (appConfig.DriverRatingPromotionOptions?.DataStamp?.Clone()) as string;
                    DriverRatingPromotionOptionsJson = JsonConvert.SerializeObject(appConfig.DriverRatingPromotionOptions?.Data);
                }
                CarLabel = (appConfig.CarLabel?.Clone()) as string;
                // Provider names are rewritten on every update, unlike the stamped sections. A
                // reply whose provider value is undefined stores null, and the matching [Ignored]
                // property then throws on its next read.
                DefaultMapProviderString = Enum.GetName(typeof(MapProvider), appConfig.DefaultMapProvider);
                DefaultHomePlacesProviderString = Enum.GetName(typeof(PlacesProvider), appConfig.DefaultHomePlacesProvider);
                DefaultRoamingPlacesProviderString = Enum.GetName(typeof(PlacesProvider), appConfig.DefaultRoamingPlacesProvider);
                RoamingEnabled = appConfig.RoamingEnabled;
                // Like the other stamped sections, the display text and its stamp change together
                // and only when InSync is No.
                if (appConfig?.RidePayDisplayText?.InSync == DataStampedResponse<string>.InSyncCode.No)
                {
                    RidePayDisplayTextDataStamp = (appConfig.RidePayDisplayText?.DataStamp?.Clone()) as string;
                    RidePayDisplayText = (appConfig.RidePayDisplayText?.Data?.Clone()) as string;
                }
                RidePayEnabled = appConfig.RidePayEnabled;
                DisplayDriverPhoto = appConfig.DisplayDriverPhoto;
                GoogleClientID = (appConfig.GoogleClientID?.Clone()) as string;
                GooglePrivateKey = (appConfig.GooglePrivateKey?.Clone()) as string;
                MapRoutingEnabled = appConfig.MapRoutingEnabled;
                WidePickupMessage = (appConfig.WidePickupMessage?.Clone()) as string;
                NearestCarEstimatedKmDistanceMultiplier = appConfig.NearestCarEstimatedKmDistanceMultiplier;
                ServiceFeeLink = (appConfig.ServiceFeeLink?.Clone()) as string;
                UrlShortenerAPIKey = (appConfig.UrlShortenerAPIKey?.Clone()) as string;
                FieldNameTip = (appConfig.FieldNameTip?.Clone()) as string;
                GoogleBrowserAPIKey = (appConfig.GoogleBrowserAPIKey?.Clone()) as string;
                IsSMSVerificationEnabled = appConfig.IsSMSVerificationEnabled;
                RidePayPromocodeEnabled = appConfig.RidePayPromocodeEnabled;
                FixedPriceEnabled = appConfig.FixedPriceEnabled;
                PromptUserToChangeToFixedPrice = appConfig.PromptUserToChangeToFixedPrice;
                SplitPayEnabled = appConfig.SplitPayEnabled;
                TrackLorlaZaEnabled = appConfig.TrackLorlaZaEnabled;
                DataFieldsEnabled = appConfig.DataFieldsEnabled;
                AndroidMinVersion = (appConfig.AndroidMinVersion?.Clone()) as string;
                ForcedAppUpdateMessage = (appConfig.ForcedAppUpdateMessage?.Clone()) as string;
                NewAppUpdateMessage = (appConfig.NewAppUpdateMessage?.Clone()) as string;
                PoorGPSServiceRequestMessage = (appConfig.PoorGPSServiceRequestMessage?.Clone()) as string;

                ParentTrackerPrivacyPolicyEnabled = appConfig.ParentTrackerPrivacyPolicyEnabled;
                ParentTrackerPrivacyPolicyMessage = (appConfig.ParentTrackerPrivacyPolicyMessage?.Clone()) as string;

                // Without this call nothing set above is kept, because the transaction is disposed
                // at the end of the using block.
                transaction.Commit();
            }
        }
    }
}
