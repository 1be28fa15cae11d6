// Stand-in for Xamarin.Facebook.Login (Facebook Android SDK login): logging in signs in the profile
// given in the setting FACEBOOK_PROFILE ("id;first;last;email", an environment variable, read at
// each login) and reports success with an access token to the registered callback on the main
// looper; when the setting is not set the login reports cancel.
using System;
using System.Collections.Generic;
using Android.OS;
using Xamarin.Facebook;

namespace Xamarin.Facebook.Login
{
    public sealed partial class LoginResult : Java.Lang.Object
    {
        internal LoginResult(AccessToken accessToken)
        {
            AccessToken = accessToken;
        }

        public AccessToken AccessToken { get; }
    }

    public partial class LoginManager : Java.Lang.Object
    {
        private IFacebookCallback _callback;

        private LoginManager()
        {
        }

        public static LoginManager Instance { get; } = new LoginManager();

        public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback) => _callback = callback;

        public void LogInWithReadPermissions(Android.App.Activity activity, ICollection<string> permissions)
        {
            Looper.MainLooper.Post(() =>
            {
                string[] parts = Environment.GetEnvironmentVariable("FACEBOOK_PROFILE")?.Split(';');
                if (parts == null || parts.Length != 4)
                {
                    _callback?.OnCancel();
                    return;
                }
                var token = new AccessToken("stand-in-token-" + parts[0], parts[0], parts[1], parts[2], parts[3]);
                AccessToken.CurrentAccessToken = token;
                Profile.CurrentProfile = new Profile(parts[0], parts[1], parts[2]);
                _callback?.OnSuccess(new LoginResult(token));
            }, 0);
        }

        public void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Profile.CurrentProfile = null;
        }
    }
}
