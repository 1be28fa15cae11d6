namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// How a tip amount is read: a money amount, a fixed choice or a percentage.
    /// </summary>
    public enum TipType
    {
        Unknown,
        Amount,
        Fixed,
        Percentage
    }
}
