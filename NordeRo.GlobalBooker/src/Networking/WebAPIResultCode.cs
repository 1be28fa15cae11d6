namespace NordeRo.GlobalBooker.Networking
{
    /// <summary>
    /// The reply header's ErrorCode. Error is any other failure, and is also what a reply without a
    /// header reads as.
    /// </summary>
    public enum WebAPIResultCode
    {
        Success = 0,
        Error = 1,
        InvalidSessionToken = 2,
        InvalidOpenAuthUser = 3,
        AccountExternalVerificationFailed = 4
    }
}
