namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// Where a booking location came from; stored as its number.
    /// </summary>
    public enum LocationAddressType
    {
        Address,
        Favourite,
        Place
    }
}
