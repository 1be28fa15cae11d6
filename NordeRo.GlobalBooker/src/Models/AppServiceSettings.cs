using Realms;
using System;

namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// Application-level settings (i.e. these apply to every user device).
    /// </summary>
    [Preserve(AllMembers = true)]
    public class AppServiceSettings : RealmObject, ICloneable
    {
        /// <summary>
        /// Users don't have to enter the destination when making a booking.
        /// </summary>
        public bool BookingDestinationOptional { get; set; }

        /// <summary>
        /// The full street address must be entered.
        /// </summary>
        public bool FullDestinationRequired { get; set; }
        public bool ShowPostCode { get; set; }

        public bool ShowTipOption { get; set; }

        public bool ShowGuaranteedService { get; set; }

        /// <summary>
        /// Pre-booking time estimate fare.
        /// </summary>
        public bool EstimateFareEnabled { get; set; }

        /// <summary>
        /// Duplicates every public property of this class.
        /// </summary>
        public object Clone()
        {
            // Any property added to this class must also be added here and in Update, or copies
            // and refreshes will drop it.
            return new AppServiceSettings
            {
                BookingDestinationOptional = BookingDestinationOptional,
                FullDestinationRequired = FullDestinationRequired,
                ShowPostCode = ShowPostCode,
                ShowTipOption = ShowTipOption,
                ShowGuaranteedService = ShowGuaranteedService,
                EstimateFareEnabled = EstimateFareEnabled
            };
        }

        /// <summary>
        /// Copies every setting from the argument onto this object; a null argument leaves it
        /// unchanged.
        /// </summary>
        public void Update(AppServiceSettings serviceSettings)
        {
            if (serviceSettings == null)
                return;

            BookingDestinationOptional = serviceSettings.BookingDestinationOptional; ;
            FullDestinationRequired = serviceSettings.FullDestinationRequired;
            ShowPostCode = serviceSettings.ShowPostCode;
            ShowTipOption = serviceSettings.ShowTipOption;
            ShowGuaranteedService = serviceSettings.ShowGuaranteedService;
            EstimateFareEnabled = serviceSettings.EstimateFareEnabled;
        }
    }
}
