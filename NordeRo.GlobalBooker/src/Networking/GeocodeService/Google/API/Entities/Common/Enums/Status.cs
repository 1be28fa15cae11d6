namespace NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Common.Enums
{
    /// <summary>Reply status; "OK" is Ok, "ZERO_RESULTS" ZeroResults, anything else Unknown.</summary>
    public enum Status
    {
        Unknown,
        Ok,
        ZeroResults
    }
}
