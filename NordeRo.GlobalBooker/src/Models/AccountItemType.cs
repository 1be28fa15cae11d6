namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// A row of the account details list.
    /// </summary>
    public enum AccountItemType
    {
        AccountNumber,
        AccountPin,
        UserNumber,
        UserPin,
        CostCentre
    }
}
