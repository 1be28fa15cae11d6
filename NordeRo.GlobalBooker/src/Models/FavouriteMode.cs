namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// What the favourite screen is doing: adding a new favourite or editing, updating or deleting one.
    /// </summary>
    public enum FavouriteMode
    {
        New,
        Edit,
        Update,
        UpdateDelete
    }
}
