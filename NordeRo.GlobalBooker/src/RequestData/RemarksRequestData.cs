/*
 * Sends the stamp of the remarks held; the reply returns them as a stamped section.
 */
namespace NordeRo.GlobalBooker.RequestData
{
    public class RemarksRequestData
    {
        public string DataStamp { get; set; }
    }
}
