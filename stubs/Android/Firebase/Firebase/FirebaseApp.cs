// Stand-in for Firebase.FirebaseApp and FirebaseOptions (Firebase Android binding): the app is
// only initialised with its options; nothing talks to Firebase.
using Android.Content;

namespace Firebase
{
    public partial class FirebaseApp : Java.Lang.Object
    {
        private FirebaseApp(FirebaseOptions options)
        {
            Options = options;
        }

        public FirebaseOptions Options { get; }

        /// <summary>
        /// Each call gives a new app, whereas the SDK throws when the default app is initialised
        /// twice.
        /// </summary>
        public static FirebaseApp InitializeApp(Context context, FirebaseOptions options) => new FirebaseApp(options);
    }

    public partial class FirebaseOptions : Java.Lang.Object
    {
        public string ApplicationId { get; private set; }

        public string ApiKey { get; private set; }

        public string DatabaseUrl { get; private set; }

        public string StorageBucket { get; private set; }

        public string GcmSenderId { get; private set; }

        public partial class Builder : Java.Lang.Object
        {
            private readonly FirebaseOptions _options = new FirebaseOptions();

            public Builder SetApplicationId(string applicationId)
            {
                _options.ApplicationId = applicationId;
                return this;
            }

            public Builder SetApiKey(string apiKey)
            {
                _options.ApiKey = apiKey;
                return this;
            }

            public Builder SetDatabaseUrl(string databaseUrl)
            {
                _options.DatabaseUrl = databaseUrl;
                return this;
            }

            public Builder SetStorageBucket(string storageBucket)
            {
                _options.StorageBucket = storageBucket;
                return this;
            }

            public Builder SetGcmSenderId(string gcmSenderId)
            {
                _options.GcmSenderId = gcmSenderId;
                return this;
            }

            /// <summary>
            /// Returns the same options object each time, with no check that an application id is
            /// set.
            /// </summary>
            public FirebaseOptions Build() => _options;
        }
    }
}
