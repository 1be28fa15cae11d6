namespace NordeRo.GlobalBooker.Networking
{
    /// <summary>
    /// Picks the server a WebAPIRequest is sent to: Default is the app's configured URL, the Host and
    /// Service values the home or roaming addresses the model holds. LocalDirect and Roaming go to the
    /// home and roaming host.
    /// </summary>
    public enum RequestType
    {
        Default,
        HostHome,
        HostRoaming,
        ServiceHome,
        ServiceRoaming,
        LocalDirect,
        Roaming
    }
}
