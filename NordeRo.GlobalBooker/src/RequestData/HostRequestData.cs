using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Data of GetHostDetailsRequest: the home system, the device position and the stamp of the boundary held.
    /// </summary>
    public class HostRequestData
    {
        public string HomeSystemID { get; set; }
        public GEOLocation GEOLocation { get; set; }
        public string HomeSystemBoundariesDataStamp { get; set; }
    }
}
