/*
 * Returns the host settings in full and the fleet list as a stamped section matched to
 * FleetsDataStamp in the request.
 */
using System.Collections.Generic;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.ResponseData
{
    public class GetHostConfigurationResponseData
    {
        public AppSettingsHost HostSettings { get; set; }
        public DataStampedResponse<List<FleetDetailsResponse>> Fleets { get; set; }
    }
}
