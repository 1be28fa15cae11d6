namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Asks for the logged-in customer's business account; it carries nothing.
    /// </summary>
    public class GetAccountDetailsRequestData
    {
    }
}
