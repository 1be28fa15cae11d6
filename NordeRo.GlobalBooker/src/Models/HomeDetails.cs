/*
 * A plain container that pairs an AppDetails value with a SystemGroupDetails value.
 */
namespace NordeRo.GlobalBooker.Models
{
    public class HomeDetails
    {
    #region Properties

    public AppDetails AppDetails { get; set; }
    public SystemGroupDetails GroupDetails { get; set; }
    #endregion
}
}
