/*
 * Sets up the Android application: the constructor builds a startup configuration and hands it to
 * the base class, and OnCreate then initializes Firebase and sets the Java temp directory. The
 * configuration holds the customer name, service credentials, the home city and its centre
 * coordinates, and the class names of the geocoding, places, routing and time-zone services.
 * Because it is set during construction, it is in place before OnCreate runs.
 */
using Android.App;
using System;
using NordeRo.GlobalBooker;
using NordeRo.GlobalBooker.Models;
using Firebase;

namespace WelraRen
{
    [Application]
    public class WelraRenApplication : GlobalBookerApplication
    {

        public WelraRenApplication(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            // --- Custom, app specific variables ---
            AppStartupConfig config = new AppStartupConfig
            {
                CustomerName = "WelraRen",
                CabChargeAppID = "YOUR_CABCHARGE_APP_ID",
                CabChargePassword = "YOUR_CABCHARGE_PASSWORD",
                DefaultUrl = Environment.GetEnvironmentVariable("GLOBALBOOKER_DEFAULT_URL") ?? "https://booking.example/GA",
                GoogleMapsClientID = "YOUR_GOOGLE_MAPS_CLIENT_ID",
                GoogleMapsCryptoKey = "YOUR_GOOGLE_MAPS_CRYPTO_KEY",
                GoogleMapsWebClientAPIKey = "YOUR_GOOGLE_MAPS_API_KEY",
                GoogleMapsAPIKey = "YOUR_GOOGLE_MAPS_API_KEY",
                GoogleMapsPlaceLookupKey = "YOUR_GOOGLE_MAPS_API_KEY",
                HomeCity = "Philadelphia",
                CityCentreLatitude = 39.957489,
                CityCentreLongitude = -75.17966,

                HomeGeocodeServiceClass = "LORRIRIAGeoCodeAddressService",
                HomeSystemID = "ATP",
                NearestPlacesServiceClass = "FourSquareNearestPlacesService",
                RoamingGeocodeServiceClass = "GoogleGeocodeAddressService",
                RoutingServiceClass = "GoogleRoutingService",
                SystemGroup = "ATPG",
                TimeZoneServiceClass = "GoogleTimeZoneService"
            };
            SetStartupConfigConfig(config);
            // --------------------------------------
        }

        public override void OnCreate()
        {
            // The base setup runs first, before Firebase is initialized.
            base.OnCreate();

            var options = new FirebaseOptions.Builder()
                .SetApplicationId("YOUR_FIREBASE_APPLICATION_ID")
                .SetApiKey("YOUR_FIREBASE_API_KEY")
                .SetDatabaseUrl("https://booking-app.example")
                .SetStorageBucket("*booking-app.example")
                .SetGcmSenderId("YOUR_GCM_SENDER_ID")
                .Build();
            // Creates the default Firebase app from the options built above.
            var app = FirebaseApp.InitializeApp(this, options);

            // Java code that reads java.io.tmpdir now writes its temporary files in the same
            // directory that .NET reports as its temp path.
            Java.Lang.JavaSystem.SetProperty("java.io.tmpdir", System.IO.Path.GetTempPath());
        }
    }
}
