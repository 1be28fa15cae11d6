/*
 * Identifies one contact by both mobile number and numeric ID, with the PIN that goes along with
 * the request.
 */
namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Data of RemoveTrackLorlaZaContactRequest.
    /// </summary>
    public class RemoveTrackLorlaZaContactRequestData
    {
        public string Mobile { get; set; }
        public int ID { get; set; }
        public string PIN { get; set; }
    }
}
