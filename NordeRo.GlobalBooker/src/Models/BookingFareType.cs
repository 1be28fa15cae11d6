namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// Kind of fare held in a customer's booking defaults.
    /// </summary>
    public enum BookingFareType
    {
    }
}
