// Stand-in for Xamarin.Facebook (Facebook Android SDK core): the access token and profile of the
// signed-in user, profile tracking, the callback manager and callbacks, and the Graph "me" request,
// which answers the requested fields of the signed-in profile (see LoginManager) as a JSONObject
// on the main looper. Nothing leaves this machine.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Newtonsoft.Json.Linq;

namespace Xamarin.Facebook
{
    public interface IFacebookCallback
    {
        void OnCancel();
        void OnError(FacebookException error);
        void OnSuccess(Java.Lang.Object result);
    }

    public interface ICallbackManager
    {
        bool OnActivityResult(int requestCode, int resultCode, Intent data);
    }

    public static partial class CallbackManagerFactory
    {
        public static ICallbackManager Create() => new CallbackManager();

        // The login stand-in answers its callback directly, so no activity result is pending.
        private sealed class CallbackManager : Java.Lang.Object, ICallbackManager
        {
            public bool OnActivityResult(int requestCode, int resultCode, Intent data) => false;
        }
    }

    public partial class FacebookException : Exception
    {
        public FacebookException(string message) : base(message)
        {
        }
    }

    public sealed partial class AccessToken : Java.Lang.Object
    {
        internal AccessToken(string token, string userId, string firstName, string lastName, string email)
        {
            Token = token;
            UserId = userId;
            FirstName = firstName;
            LastName = lastName;
            Email = email;
        }

        public string Token { get; }
        public string UserId { get; }

        // The profile behind the token, which the Graph "me" request answers.
        internal string FirstName { get; }
        internal string LastName { get; }
        internal string Email { get; }

        public static AccessToken CurrentAccessToken { get; internal set; }
    }

    public sealed partial class Profile : Java.Lang.Object
    {
        private static Profile _currentProfile;

        internal Profile(string id, string firstName, string lastName)
        {
            Id = id;
            FirstName = firstName;
            LastName = lastName;
        }

        public string Id { get; }
        public string FirstName { get; }
        public string LastName { get; }

        // Setting it tells every tracking ProfileTracker.
        public static Profile CurrentProfile
        {
            get => _currentProfile;
            set
            {
                // Trackers are told synchronously on the setting thread, even when the profile
                // does not change; the SDK notifies them through a broadcast, and only when the
                // profile differs.
                Profile old = _currentProfile;
                _currentProfile = value;
                foreach (ProfileTracker tracker in ProfileTracker.Tracking())
                    tracker.CurrentProfileChanged(old, value);
            }
        }
    }

    public abstract partial class ProfileTracker : Java.Lang.Object
    {
        private static readonly List<ProfileTracker> TrackingNow = new List<ProfileTracker>();

        protected ProfileTracker()
        {
            StartTracking();
        }

        public void StartTracking()
        {
            lock (TrackingNow)
            {
                if (!TrackingNow.Contains(this))
                    TrackingNow.Add(this);
            }
        }

        public void StopTracking()
        {
            lock (TrackingNow) TrackingNow.Remove(this);
        }

        protected abstract void OnCurrentProfileChanged(Profile oldProfile, Profile currentProfile);

        internal void CurrentProfileChanged(Profile oldProfile, Profile currentProfile) => OnCurrentProfileChanged(oldProfile, currentProfile);

        internal static ProfileTracker[] Tracking()
        {
            lock (TrackingNow) return TrackingNow.ToArray();
        }
    }

    public sealed partial class GraphResponse : Java.Lang.Object
    {
        /// <summary>
        /// Only the JSON is carried, with no error, unlike the SDK's response, which also reports
        /// request failures.
        /// </summary>
        internal GraphResponse(Org.Json.JSONObject jsonObject)
        {
            JSONObject = jsonObject;
        }

        public Org.Json.JSONObject JSONObject { get; }
    }

    public partial class GraphRequest : Java.Lang.Object
    {
        public interface IGraphJSONObjectCallback
        {
            void OnCompleted(Org.Json.JSONObject p0, GraphResponse response);
        }

        private readonly AccessToken _accessToken;
        private readonly IGraphJSONObjectCallback _callback;

        private GraphRequest(AccessToken accessToken, IGraphJSONObjectCallback callback)
        {
            _accessToken = accessToken;
            _callback = callback;
        }

        public Bundle Parameters { get; set; }

        public static GraphRequest NewMeRequest(AccessToken accessToken, IGraphJSONObjectCallback callback) => new GraphRequest(accessToken, callback);

        // Answers on the main looper with the fields named in Parameters["fields"] (all four when
        // none are named) of the token's profile.
        public void ExecuteAsync()
        {
            // Returns nothing, where the SDK returns the running task; a null token throws here
            // instead of giving an error response, and unknown field names are dropped rather than
            // rejected.
            var profile = new Dictionary<string, string>
            {
                ["id"] = _accessToken.UserId,
                ["first_name"] = _accessToken.FirstName,
                ["last_name"] = _accessToken.LastName,
                ["email"] = _accessToken.Email
            };
            string fields = Parameters?.GetString("fields");
            var me = new JObject();
            foreach (string field in fields?.Split(',') ?? new[] { "id", "first_name", "last_name", "email" })
            {
                if (profile.TryGetValue(field.Trim(), out string value))
                    me[field.Trim()] = value;
            }
            var json = new Org.Json.JSONObject(me.ToString());
            Looper.MainLooper.Post(() => _callback?.OnCompleted(json, new GraphResponse(json)), 0);
        }
    }
}
