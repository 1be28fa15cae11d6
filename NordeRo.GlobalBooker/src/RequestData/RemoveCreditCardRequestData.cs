namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Data of RemoveCreditCardRequest: the identifier of the registered card.
    /// </summary>
    public class RemoveCreditCardRequestData
    {
        public string Identifier { get; set; }
    }
}
