namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// Picture a car type is drawn with; sent as its number (CarType.CarTypeImageInt).
    /// </summary>
    public enum CarTypeImage
    {
    }
}
