/*
 * Launch activity that also receives split-payment links. OnCreate and OnNewIntent read any token
 * from the link's query, and OnResume puts it on the model. With fine-location permission,
 * OnResume starts fused location updates and reads the last location. It then runs, or waits for,
 * the startup-config step, which loads the configuration, blocks versions below the minimum with a
 * store-only dialog, and signs in. Sign-in uses open-auth auto-login or stored credentials, or
 * goes straight to LoggedOutActivity. Success opens HomeActivity and submits the token; failure
 * parks it on the model. Without permission, it asks once and closes if refused.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using Android.Content;
using Android.Content.PM;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Android.Locations;
using Android.Net;
using Android.OS;
using Android.Util;

using AndroidX.AppCompat.App;

using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.LocationProvider;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;

using Application = Android.App.Application;

namespace NordeRo.GlobalBooker.Activities
{
    [Android.App.Activity(Theme = "@style/AppTheme.Splash", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait)]
    [Android.App.IntentFilter(
        new[] { Intent.ActionView },
        Categories = new[] { Intent.CategoryBrowsable, Intent.CategoryDefault },
        DataScheme = "@string/custom_url_data_data_scheme",
        DataHost = "@string/custom_url_data_data_host",
        DataPathPrefix = "SplitPaymentRedirect",
        AutoVerify = true)]
    public partial class SplashScreenActivity : AppCompatActivity
    {
        #region properties
        
        // Durations are in milliseconds. FiveSeconds (5000) is the location update interval set in
        // OnCreate.
        private const long OneSecond = 1000;
        private const long OneMinute = OneSecond * 60;
        private const long FiveSeconds = OneSecond * 5;

        // Request codes for location permission requests
        private const int RcLastLocationPermissionCheck = 1000;
        // OnRequestPermissionsResult handles both codes the same way except on a grant. The
        // last-location code then reads the last location, while the updates code starts location
        // updates.
        private const int RcLocationUpdatesPermissionCheck = 1100;

        private bool _isGooglePlayServicesInstalled;
        // Set false when the permission request is made, so later resumes without permission don't
        // ask again in the same instance.
        private bool _shouldCheckLocationServiceOnResume = true;
        // True while fused updates are taken to be running. StopRequestingLocationUpdates checks
        // it, and OnSaveInstanceState saves it.
        private bool _isRequestingLocationUpdates;
        private LocationCallback _locationCallback;
        private LocationRequest _locationRequest;

        // Guards _loadingConfig and _configLoaded. They are tested when the startup step is
        // entered and written again on the UI thread once RetrieveConfiguration answers.
        private readonly object _configLock = new object();
        private bool _loadingConfig = false;
        private bool _configLoaded = false;
        
        // When this is true at the next OnResume, the activity submits any pending token and
        // finishes instead of starting the location flow.
        private bool _isLoggedIn = false;
        // Holds the value of the link's token query parameter. It is cleared once submitted, or
        // once handed to the model as DelayedSplitPaymentToken.
        private string _splitToken;

        #endregion

        // The fused location client, its request and its callback are made here, and the launch
        // intent is read as a later one is, so a split-payment link that starts the app keeps its
        // token.
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            _fusedLocationProviderClient = LocationServices.GetFusedLocationProviderClient(this);
            _locationRequest = new LocationRequest()
                .SetPriority(LocationRequest.PriorityBalancedPowerAccuracy)
                .SetInterval(FiveSeconds);
            // Location availability and each non-null location are pushed to the model. A null
            // location keeps the last known one.
            _locationCallback = new FusedLocationProviderCallback(
                locationAvailable => GlobalBookerModel.Instance.IsLocationAvailable = locationAvailable,
                location =>
                {
                    if (location != null)
                        GlobalBookerModel.Instance.LastLocation = location;
                });

            OnNewIntent(Intent);
        }

        // Runs once the startup config is there: the app configuration is loaded, the minimum
        // version it names is checked against this app's version, and sign-in goes on. A second
        // call, from a later resume or the config event, does nothing.
        private void OnStartupConfigLoaded(object sender, object config)
        {
            // Unsubscribing first means a call made through the event removes its own handler, so
            // the event cannot call in again.
            GlobalBookerModel.Instance.OnStartupConfigLoaded -= OnStartupConfigLoaded;

            lock (_configLock)
            {
                if (_loadingConfig || _configLoaded)
                    return;
                _loadingConfig = true;
            }

            GlobalBookerModel.Instance.RetrieveConfiguration(appConfiguration => RunOnUiThread(() =>
            {
                // The callback moves to the UI thread before setting the flags, because it goes on
                // to show dialogs and start activities.
                lock (_configLock)
                {
                    _loadingConfig = false;
                    _configLoaded = true;
                }

                string minimumVersion = appConfiguration?.AndroidMinVersion;
                // An empty minimum, or one that IsValidVersion says this version meets, goes
                // straight on to sign-in.
                if (!string.IsNullOrWhiteSpace(minimumVersion) && !IsValidVersion(minimumVersion, Xamarin.Essentials.AppInfo.VersionString))
                {
                    // A version below the minimum can only go to the store.
                    string message = !string.IsNullOrWhiteSpace(appConfiguration.ForcedAppUpdateMessage)
                        ? appConfiguration.ForcedAppUpdateMessage
                        : Resources.GetString(Resource.String.default_app_update_message);
                    // The dialog's only action opens the store page for this package and finishes.
                    // Cancelable false keeps it from being dismissed any other way.
                    var updateDialog = new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.update_available), message, () =>
                    {
                        StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + Xamarin.Essentials.AppInfo.PackageName)));
                        Finish();
                    });
                    updateDialog.Cancelable = false;
                    updateDialog.Show(SupportFragmentManager, @"Update Required Dialog");
                    return;
                }

                ContinueToLoginScreen(GlobalBookerModel.Instance);
            }));
        }

        // Without the location permission the app cannot book, so it says so and closes.
        private void ShowLocationPermissionDeniedDialog()
        {
            var deniedDialog = new LORRIRIAAlertDialogFragment(null, Resources.GetString(Resource.String.permission_not_granted_terminating_app), Finish);
            deniedDialog.Cancelable = false;
            deniedDialog.Show(SupportFragmentManager, @"Permission Location Denied Dialog");
        }
        
        protected override void OnNewIntent(Intent intent)
        {
            // DataString is empty on a normal launch, so an earlier token stays. A link ending in
            // ?token=abc sets _splitToken to abc.
            var url = intent.DataString;
            if (!string.IsNullOrWhiteSpace(url))
            {
                var uri = new System.Uri(url);
                _splitToken = System.Web.HttpUtility.ParseQueryString(uri.Query).Get("token");
            }
            
            // Overwritten on every intent; it is false when the extra is absent.
            GlobalBookerModel.Instance.ResumeFromNotification = intent.GetBooleanExtra("NOTIFICATION_TAPPED", false);
        }
        
        protected override async void OnResume()
		{
            base.OnResume();

            if (_isLoggedIn)
            {
                // Cleared first so that the next resume runs the normal flow.
                _isLoggedIn = false;
                
                if (!string.IsNullOrEmpty(_splitToken))
                    GlobalBookerModel.Instance.SubmitSplitPaymentJoinBooking(_splitToken?.Clone() as string, false);

                _splitToken = null;
                
                Finish();
                return;
            }
            

            // The model gets the token before location and sign-in start. It is null when no link
            // supplied one.
            GlobalBookerModel.Instance.SplitPaymentToken = _splitToken?.Clone() as string;

            // With permission already granted, updates start and are marked running before the
            // last location is read. That read then drives the config and sign-in steps.
            if (CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation) == Permission.Granted)
            {
                await StartRequestingLocationUpdates();
                _isRequestingLocationUpdates = true;
                await GetLastLocationFromDevice();
                
            }
            else
            {
                // Without permission, the request is made only once per instance. The answer
                // arrives in OnRequestPermissionsResult.
                if (_shouldCheckLocationServiceOnResume)
                {
                    _shouldCheckLocationServiceOnResume = false;
                    RequestLocationPermission(RcLastLocationPermissionCheck);
                }
            }
        }
        
        // Left empty so the back key does nothing on the splash screen.
        public override void OnBackPressed()
        {
        }
        
        // Reached both from OnResume and from a granted last-location request. The flags in
        // OnStartupConfigLoaded keep a second run from loading the configuration again.
        private async Task GetLastLocationFromDevice()
        {
            // The result may be null when the device has no last location. It is stored as is.
            Location location = await _fusedLocationProviderClient.GetLastLocationAsync();

            GlobalBookerModel.Instance.LastLocation = location;

            // If the startup config has not arrived yet, this waits for the model's event.
            // Otherwise it runs the step now with null arguments, which the step ignores.
            if (GlobalBookerModel.Instance.AppConfig == null)
            {
                GlobalBookerModel.Instance.OnStartupConfigLoaded += OnStartupConfigLoaded;
            }
            else
            {
                OnStartupConfigLoaded(null, null);
            }
        }

        private bool IsNetworkAvailable()
        {
            // Returns true only when an active network exists and reports itself connected. No
            // active network gives false.
            var connectivityManager = (ConnectivityManager) GetSystemService(ConnectivityService);
            var activeNetworkInfo = connectivityManager.ActiveNetworkInfo;
            return activeNetworkInfo?.IsConnected ?? false;
        }

        private void ContinueToLoginScreen(GlobalBookerModel model)
        {
            // Open-auth auto-login needs the open-auth setting, auto-login enabled and a stored
            // open-auth customer. A null customer counts as not open-auth.
            if (model.LocalSettings.OpenAuthLogin && model.LocalSettings.EnableAutoLogin && (model.Customer?.IsOpenAuthCustomer ?? false))
            {
                model.OpenAuthLogin(model.Customer?.CustomerDetailsMain, null, false, true, (success, state, errorMessage) =>
                {
                    switch (state)
                    {
                        case LoginState.LoggedIn:
                            StartActivity(new Intent(this, typeof(HomeActivity)));

                            // The token is submitted only after a successful login, and cleared
                            // either way.
                            if (!string.IsNullOrEmpty(_splitToken))
                                GlobalBookerModel.Instance.SubmitSplitPaymentJoinBooking(_splitToken?.Clone() as string, false);

                            _splitToken = null;
                            
                            Finish();
                            break;
                        
                        default:
                            // A dialog appears only for a LoggedOut state that carries a message.
                            // Any other failure goes straight to LoggedOutActivity, and in both
                            // cases the token moves to DelayedSplitPaymentToken.
                            if (!string.IsNullOrWhiteSpace(errorMessage) && state == LoginState.LoggedOut)
                            {
                                new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.login), errorMessage, () =>
                                {
                                    GlobalBookerModel.Instance.DelayedSplitPaymentToken = _splitToken?.Clone() as string;
                                    _splitToken = null;
                                    
                                    StartActivity(new Intent(this, typeof(LoggedOutActivity)));
                                    Finish();
                                }).Show(SupportFragmentManager, @"Login Failed");
                            }
                            else
                            {
                                GlobalBookerModel.Instance.DelayedSplitPaymentToken = _splitToken?.Clone() as string;
                                _splitToken = null;
                                
                                StartActivity(new Intent(this, typeof(LoggedOutActivity)));
                                Finish();
                            }

                            break;
                    }
                });
            }
            else if (!string.IsNullOrWhiteSpace(model.Customer?.Email) && model?.LocalSettings?.Password?.Length >= 6)
            {
                // This branch is reached only with a stored email and a saved password of at least
                // 6 characters. A null password makes the >= test false.
                model.EmailLogin(model.Customer?.Email, model?.LocalSettings?.Password, true, true, (state, errorMessage) =>
                {
                    switch (state)
                    {
                        case LoginState.LoggedIn:
                            StartActivity(new Intent(this, typeof(HomeActivity)));

                            if (!string.IsNullOrEmpty(_splitToken))
                                GlobalBookerModel.Instance.SubmitSplitPaymentJoinBooking(_splitToken?.Clone() as string, false);

                            _splitToken = null;
                            
                            Finish();
                            break;
                        
                        default:
                            if (!string.IsNullOrWhiteSpace(errorMessage) && state == LoginState.LoggedOut)
                            {
                                // This callback wraps its dialog in RunOnUiThread, while the
                                // open-auth branch shows its dialog directly.
                                RunOnUiThread(() =>
                                {
                                    new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.login), errorMessage, () =>
                                    {
                                        GlobalBookerModel.Instance.DelayedSplitPaymentToken = _splitToken?.Clone() as string;
                                        _splitToken = null;
                                        
                                        StartActivity(new Intent(this, typeof(LoggedOutActivity)));
                                        Finish();
                                    }).Show(SupportFragmentManager, @"Login Failed");
                                });
                            }
                            else
                            {
                                GlobalBookerModel.Instance.DelayedSplitPaymentToken = _splitToken?.Clone() as string;
                                _splitToken = null;
                                
                                StartActivity(new Intent(this, typeof(LoggedOutActivity)));
                                Finish();
                            }

                            break;
                    }
                });
            }
            else
            {
                // With no usable stored credentials, the token is parked on the model and the
                // logged-out screen opens.
                GlobalBookerModel.Instance.DelayedSplitPaymentToken = _splitToken?.Clone() as string;
                _splitToken = null;
                
                StartActivity(new Intent(this, typeof(LoggedOutActivity)));
                Finish();
            }
        }

        private void RequestLocationPermission(int requestCode)
        {
            // When Android says a rationale should be shown, the system request waits until the
            // user accepts the explanation dialog.
            if (AndroidX.Core.App.ActivityCompat.ShouldShowRequestPermissionRationale(this, Android.Manifest.Permission.AccessFineLocation))
            {
                RunOnUiThread(() =>
                {
                    new LORRIRIAAlertDialogFragment(null, Resources.GetString(Resource.String.permission_location_rationale), () =>
                    {
                        AndroidX.Core.App.ActivityCompat.RequestPermissions(this, new[] {Android.Manifest.Permission.AccessFineLocation}, requestCode);
                    }).Show(SupportFragmentManager, @"Permission Location Rational Dialog");
                });
            }
            else
            {
                // Finally request permissions with the list of permissions and Id.
                AndroidX.Core.App.ActivityCompat.RequestPermissions(this, new[] {Android.Manifest.Permission.AccessFineLocation}, requestCode);
            }
        }

        private async Task StartRequestingLocationUpdates()
        {
            // Registers the request and callback built in OnCreate. Results reach the model
            // through that callback.
            await _fusedLocationProviderClient.RequestLocationUpdatesAsync(_locationRequest, _locationCallback, null);
        }

        // Does nothing unless updates were marked as running. Both the permission-result path and
        // OnResume set that flag.
        private async void StopRequestingLocationUpdates()
        {
            if (!_isRequestingLocationUpdates)
                return;

            // The flag is cleared before the await, so a second call made while removal is running
            // returns early.
            _isRequestingLocationUpdates = false;
            if (_fusedLocationProviderClient != null)
                await _fusedLocationProviderClient.RemoveLocationUpdatesAsync(_locationCallback);
        }

        private const string KeyRequestingLocationUpdates = "requesting_location_updates";
        
        protected override void OnSaveInstanceState(Bundle outState)
        {
            // Saves whether updates were running, under KeyRequestingLocationUpdates.
            outState.PutBoolean(KeyRequestingLocationUpdates, _isRequestingLocationUpdates);
            base.OnSaveInstanceState(outState);
        }
        private FusedLocationProviderClient _fusedLocationProviderClient;

        protected override void OnPause()
        {
            base.OnPause();

            // Updates keep running across an ordinary pause and are removed only when the activity
            // is finishing.
            if (IsFinishing)
                StopRequestingLocationUpdates();
        }

        public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            switch (requestCode)
            {
                case RcLastLocationPermissionCheck:
                case RcLocationUpdatesPermissionCheck:
                {
                    // Received permission result for last location permission.

                    // Check if the only required permission has been granted
                    if (grantResults.Length == 1 && grantResults[0] == Permission.Granted)
                    {
                        // Location permission has been granted.
                        // Get the last location
                        if (requestCode == RcLastLocationPermissionCheck)
                        {
                            await GetLastLocationFromDevice();
                        }
                        else
                        {
                            await StartRequestingLocationUpdates();
                            _isRequestingLocationUpdates = true;
                        }

                        // The base handler is called only when the permission was granted.
                        base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                    }
                    else
                    {
                        // A refusal, or the empty result of a cancelled request, shows the dialog
                        // that closes the activity.
                        RunOnUiThread(ShowLocationPermissionDeniedDialog);
                    }
                    break;
                }
                
                default:
                    // Request codes other than the two location codes are only logged.
                    Log.Debug("FusedLocationProviderSample", "Don't know how to handle requestCode " + requestCode);
                    break;
            }
        }

        private bool IsGooglePlayServicesInstalled()
        {
            // Returns true only for Success. Any other result returns false, and its error string
            // is logged when the user could resolve it.
            int queryResult = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if (queryResult == ConnectionResult.Success)
            {
                Log.Info("SplashScreenActivity", "Google Play Services is installed on this device.");
                return true;
            }

            if (GoogleApiAvailability.Instance.IsUserResolvableError(queryResult))
            {
                // Check if there is a way the user can resolve the issue
                var errorString = GoogleApiAvailability.Instance.GetErrorString(queryResult);
                Log.Error("SplashScreenActivity", $"There is a problem with Google Play Services on this device: {queryResult} - {errorString}");
            }

            return false;
        }

        // Walks the minimum version's dot sections, and the first section where the numbers differ
        // decides. A missing device section counts as 0, and if every section matches the result
        // stays true. Example: against minimum 2.3, version 2.4 has 2 = 2 then 4 > 3, giving true.
        // Version 2.2 gives false, 2 gives 0 < 3 and false, and 2.3.1 gives true.
        public bool IsValidVersion(string minimumVersion, string deviceVersion)
        {
            bool validVersion = true;

            string[] allowedVersionSections = minimumVersion.Split('.');

            string[] deviceVersionSections = deviceVersion.Split('.');

            for (int i = 0; i < allowedVersionSections.Length; i++)
            {
                int allowedVersionNumber = 0;
                int deviceVersionNumber = 0;

                // A section whose minimum or device part fails to parse is skipped rather than
                // compared.
                if (int.TryParse(allowedVersionSections[i], out allowedVersionNumber) && (i >= deviceVersionSections.Length || int.TryParse(deviceVersionSections[i], out deviceVersionNumber)))
                {
                    if (deviceVersionNumber < allowedVersionNumber)
                    {
                        validVersion = false;
                        break;
                    }
                    else if (deviceVersionNumber > allowedVersionNumber)
                    {
                        validVersion = true;
                        break;
                    }
                }
            }

            return validVersion;
        }

        // Fetches the Play Store page for this package and takes the text after the Current
        // Version label. A failed status, no match, or an exception while reading each return an
        // empty string.
        public async Task<string> GetLatestVersionNumber()
        {
            string version = string.Empty;
            string url = "https://play.google.com/store/apps/details?id=" + Xamarin.Essentials.AppInfo.PackageName;

            using (var request = new HttpRequestMessage(HttpMethod.Get, url))
            {
                using (var handler = new HttpClientHandler())
                {
                    using (var client = new HttpClient(handler))
                    {
                        using (var responseMsg = await client.SendAsync(request, HttpCompletionOption.ResponseContentRead))
                        {
                            if (!responseMsg.IsSuccessStatusCode)
                            {
                                Log.Error("SplashScreenActivity", $"Error connecting to the Play Store. Url ={url}.");
                                return string.Empty;
                            }

                            try
                            {
                                var content = await responseMsg.Content?.ReadAsStringAsync();
                                // Group 1 captures the text up to the next tag after the nested
                                // div and span that follow the label.
                                var versionMatch = Regex.Match(content, "<div[^>]*>Current Version</div><span[^>]*><div[^>]*><span[^>]*>(.*?)<").Groups[1];

                                if (versionMatch.Success)
                                {
                                    version = versionMatch.Value.Trim();
                                }
                                else
                                {
                                    Log.Error("SplashScreenActivity", $"Error on finding versionMatch.");
                                    return string.Empty;
                                }
                            }
                            catch (Exception e)
                            {
                                Log.Error("SplashScreenActivity", $"Error parsing content from the Play Store. Url={url}. Exception={e.Message}");
                                return string.Empty;
                            }
                        }
                    }
                }
            }

            return version;
        }
    }
}
