namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// Which end of a trip an address search is for.
    /// </summary>
    public enum LocationType
    {
        Pickup,
        Destination,
        Unknown
    }
}
