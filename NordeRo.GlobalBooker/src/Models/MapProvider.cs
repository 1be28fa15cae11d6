namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// Map provider named by AppConfiguration; stored by name.
    /// </summary>
    public enum MapProvider
    {
        Google
    }
}
