namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// Type of the value a place data field asks for.
    /// </summary>
    public enum PlaceTagDataType
    {
        String,
        Integer,
        Decimal,
        Boolean,
        DateTime
    }
}
