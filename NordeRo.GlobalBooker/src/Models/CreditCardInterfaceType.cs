namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// Payment gateway a PaymentGatewaySettings entry talks to; sent as its number.
    /// </summary>
    public enum CreditCardInterfaceType
    {
        MELBEMEX,
        BPOINT,
        REALEX
    }
}
