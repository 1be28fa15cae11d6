namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// Channel through which a registration code is sent.
    /// </summary>
    public enum VerificationType
    {
        SMS
    }
}
