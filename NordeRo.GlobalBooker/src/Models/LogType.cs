namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// Severity of a message sent to the server log (GlobalBookerModel.LogMessage).
    /// </summary>
    public enum LogType
    {
        Information,
        Warning,
        Error
    }
}
