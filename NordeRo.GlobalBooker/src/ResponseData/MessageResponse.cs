namespace NordeRo.GlobalBooker.ResponseData
{
    /// <summary>
    /// A reply that carries no data beyond its header.
    /// </summary>
    public class MessageResponse
    {
    }
}
