using Android.Text;

namespace NordeRo.GlobalBooker.Interfaces
{
    /// <summary>
    /// The texts of a booking's detail rows (BookingDetailsListAdapter), supplied by the screen
    /// that shows the booking.
    /// </summary>
    public interface IBookingDetails
    {
        bool HideDetailsViewVisible { get; }
        SpannableString EtaDescription { get; }
        string PickupTimeDescription { get; }
        string BookingNumberDescription { get; }
        string BookingSplitPaymentDescription { get; }
        string ParentTrackerDescription { get; }
        string PaymentDescription { get; }
        string CarTypeDescription { get; }
        string TipDescription { get; }
        string RemarksDescription { get; }
        string BidDescription { get; }
        string QuoteDescription { get; }
        string PreferredServiceDescription { get; }
        string PreferredDriverDescription { get; }
        string PromoCodeDescription { get; }
    }
}
