namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// External sign-in provider of an open-auth customer; stored as its number.
    /// </summary>
    public enum OAuthProviderType
    {
        Facebook
    }
}
