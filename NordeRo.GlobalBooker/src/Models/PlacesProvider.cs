namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// Address lookup provider named by AppConfiguration; stored by name.
    /// </summary>
    public enum PlacesProvider
    {
        Google,
        Lorriria
    }
}
