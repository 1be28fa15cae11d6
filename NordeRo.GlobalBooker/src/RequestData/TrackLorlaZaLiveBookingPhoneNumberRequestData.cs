using System.Collections.Generic;

namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Adds phone numbers that may follow a booking live.
    /// </summary>
    public class TrackLorlaZaLiveBookingPhoneNumberRequestData
    {
        public long BookingID { get; set; }
        public List<string> MobileNumbers { get; set; }
        public TrackLorlaZaAction ODIAction { get; set; }
    }

    public enum TrackLorlaZaAction
    {
        Add
    }
}
