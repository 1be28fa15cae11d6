namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// A row of the booking defaults settings list.
    /// </summary>
    public enum SettingType
    {
        Payment,
        CarType,
        Tip,
        PreferredDriver,
        Account,
        Card
    }
}
