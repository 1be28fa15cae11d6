/*
 * Sends the stamp of the fleet list already held, matched to Fleets in the reply.
 */
namespace NordeRo.GlobalBooker.RequestData
{
    public class GetHostConfigurationRequestData
    {
        public string FleetsDataStamp { get; set; }
    }
}
