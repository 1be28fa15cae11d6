namespace NordeRo.GlobalBooker.ResponseData
{
    /// <summary>
    /// Sent when a new verification text went out; it carries nothing else.
    /// </summary>
    public class ResendVerificationResponseData
    {
    }
}
