namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Asks for the app-sharing texts; it carries nothing.
    /// </summary>
    public class ShareAppSettingsRequestData
    {
    }
}
