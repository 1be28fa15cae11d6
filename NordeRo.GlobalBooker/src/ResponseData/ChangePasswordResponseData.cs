namespace NordeRo.GlobalBooker.ResponseData
{
    /// <summary>
    /// Sent when the password was changed; it carries nothing else.
    /// </summary>
    public class ChangePasswordResponseData
    {
    }
}
