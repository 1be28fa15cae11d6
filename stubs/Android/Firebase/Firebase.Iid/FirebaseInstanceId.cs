// Stand-in for Firebase.Iid.FirebaseInstanceId and IInstanceIdResult (Firebase Android binding):
// the push token is generated once and kept in the app's shared preferences
// (shared_prefs/FirebaseInstanceId.xml in the app's data folder); no push service is reached.
using System;
using Android.Content;
using Android.Gms.Tasks;
using Android.Runtime;

namespace Firebase.Iid
{
    public partial interface IInstanceIdResult : IJavaObject
    {
        string Token { get; }
    }

    public partial class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        /// <summary>A task complete with the instance id result (its token).</summary>
        public Task GetInstanceId()
        {
            var prefs = Android.App.Application.Context.GetSharedPreferences("FirebaseInstanceId", FileCreationMode.Private);
            var token = prefs.GetString("Token", null);
            if (token == null)
            {
                token = Guid.NewGuid().ToString("N");
                prefs.Edit().PutString("Token", token).Apply();
            }
            return Tasks.ForResult(new InstanceIdResult(token));
        }

        private sealed class InstanceIdResult : Java.Lang.Object, IInstanceIdResult
        {
            public InstanceIdResult(string token)
            {
                Token = token;
            }

            public string Token { get; }
        }
    }
}
