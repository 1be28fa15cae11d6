namespace NordeRo.GlobalBooker.Networking.GeocodeService.Google.API.Entities.Common.Enums
{
    /// <summary>Address part types; the name, lower-cased, is Google's type string.</summary>
    public enum AddressComponentType
    {
        Premise,
        Subpremise,
        Street_Number,
        Route,
        Locality,
        Sublocality,
        Administrative_Area_Level_1,
        Administrative_Area_Level_2,
        Country,
        Postal_Code,
        Postal_Town
    }
}
