namespace NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Places.Details.Request.Enums
{
    /// <summary>Field sets a place-details request asks for.</summary>
    public enum FieldTypes
    {
        Basic
    }
}
