/*
 * Carries the mobile numbers to add as contacts, with a single PIN string shared by every number
 * in the list.
 */
using System.Collections.Generic;

namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Data of AddTrackLorlaZaContactsRequest.
    /// </summary>
    public class TrackLorlaZaContactsRequestData
    {
        public List<string> MobileNumbers { get; set; }
        public string PIN { get; set; }
    }
}
