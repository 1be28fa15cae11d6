namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Data of GetConfigurationRequest: the app version and the stamps of the configuration parts held.
    /// </summary>
    public class ConfigurationRequestData
    {
        public string AppVersion { get; set; }
        public string DisclaimerDataStamp { get; set; }
        public string TermsAndConditionsDataStamp { get; set; }
        public string BookingFeaturesDataStamp { get; set; }
        public string DriverRatingFeedbackOptionsDataStamp { get; set; }
        public string DriverRatingPromotionOptionsDataStamp { get; set; }
        public string RidePayDisplayTextDataStamp { get; set; }
    }
}
