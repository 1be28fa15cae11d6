namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// Keys of the values kept by LORRIRIAStorageManager; the name is the stored key.
    /// </summary>
    public enum StorageKeys
    {
        GCMToken,
        RegisteredCards,
        FavoriteLocations,
        TrackLorlaZaNumbers,
        Disclaimer,
        LatestPlayStoreVersion,
        NextVersionUpdateCheck
    }
}
