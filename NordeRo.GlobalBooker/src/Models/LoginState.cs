namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// Where the customer is in the sign-in flow; GlobalBookerModel.LoginState runs the login loads on LoggedIn.
    /// </summary>
    public enum LoginState
    {
        LoggedOut,
        LoggingIn,
        LoggedIn,
        LoggingOut,
        OpenAuthLoggingIn,
        InvalidUserNamePassword,
        InRegistration,
        OpenAuthRegistrationRequired,
        Signup,
        AutoLoginFailure,
        ProviderLogin
    }
}
