/*
 * Runs the home screen: a navigation drawer over a fragment container, with the device location
 * tracked in the background. OnCreate builds the drawer and hooks handlers onto app-wide
 * singletons, OnStart registers broadcast receivers, and OnDestroy undoes both. OnResume either
 * shows a dialog about an active booking or starts fused location updates. Location fixes are
 * stored in GlobalBookerModel.Instance.LastLocation, and the OnLocationUpdate event then tells
 * listeners to read it. Drawer items open other activities, dial the operator, or log out; their
 * visibility follows the shared model's configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common;
using Android.Gms.Location;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.App;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Fragment.App;
using AndroidX.LocalBroadcastManager.Content;
using Google.Android.Material.Navigation;
using Google.Android.Material.Snackbar;
using NordeRo.GlobalBooker.CustomControl;
using NordeRo.GlobalBooker.Extensions;
using NordeRo.GlobalBooker.Fragments;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.LocationProvider;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.Receivers;

namespace NordeRo.GlobalBooker.Activities
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, Label = "")]
    public partial class HomeActivity : AppCompatActivity, DrawerLayout.IDrawerListener, NavigationView.IOnNavigationItemSelectedListener
    {
        private DrawerLayout _drawerLayout;
        private NavigationView _navigationView;
        /// <summary>
        /// Menu items are cached by SetupDrawer and compared by reference in
        /// OnNavigationItemSelected to choose the action.
        /// </summary>
        private IMenuItem _bookATaxiMenuItem;
        private IMenuItem _ridePayMenuItem;
        private IMenuItem _bookingsMenuItem;
        private IMenuItem _favoriteMenuItem;
        private IMenuItem _profileMenuItem;
        private IMenuItem _settingsMenuItem;
        private IMenuItem _parentTrackerItem;
        private IMenuItem _promoCodeMenuItem;
        private IMenuItem _shareMenuItem;
        private IMenuItem _callOperatorMenuItem;
        private IMenuItem _aboutMenuItem;
        private IMenuItem _logoutMenuItem;
        /// <summary>
        /// Holds the entries last passed to EnabledDisableCallOperator. Calling or dialing the
        /// operator happens only when it holds exactly one entry.
        /// </summary>
        private IList<ServiceProviderDetails> _serviceProviders;
        private LocationCallback _locationCallback;
        private LocationRequest _locationRequest;
        /// <summary>
        /// Set in SetupInitialLocationUpdate. OnResume and OnBookAnotherTaxiSelected touch the
        /// location client only when this is true, because the client and request exist only in
        /// that case.
        /// </summary>
        private bool _isGooglePlayServicesInstalled;
        /// <summary>
        /// StartStopLocationUpdate returns early when this is true, and
        /// StopRequestingLocationUpdates returns early when it is false. SetupInitialLocationUpdate
        /// sets it to true at creation.
        /// </summary>
        private bool _isRequestingLocationUpdates;
        /// <summary>
        /// Set in OnPause, so the first OnResume after OnCreate never shows the active-booking
        /// dialog. Only a resume after a pause can show it.
        /// </summary>
        private bool _checkActiveBookingOnResume;
        /// <summary>
        /// Guards OnStart so the receivers are registered once per instance.
        /// </summary>
        private bool _receiversRegistered;
        /// <summary>
        /// Values are in milliseconds. ThirtySeconds is 1000 × 30 = 30000, which is used as the
        /// location request interval.
        /// </summary>
        private const long OneSecond = 1000 * 1;
        private const long ThirtySeconds = OneSecond * 30;
        private const string KeyRequestingLocationUpdates = "requesting_location_updates";

        private FusedLocationProviderClient _fusedLocationProviderClient;

        /// <summary>
        /// Both receivers are created in OnCreate, registered in OnStart and unregistered in
        /// OnDestroy.
        /// </summary>
        private PushDataBroadcastReceiver _pushReceiver;
        private ScreenOnOffReceiver _screenOnOffReceiver;

        /// <summary>
        /// Raised with null arguments at the start of every drawer selection.
        /// </summary>
        public event EventHandler OnClearBooking;
        /// <summary>
        /// Raised with null arguments after LastLocation is written. Subscribers read the location
        /// from the shared model, not from the event.
        /// </summary>
        public event EventHandler OnLocationUpdate;

        /// <inheritdoc />
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            _pushReceiver = new PushDataBroadcastReceiver();
            _screenOnOffReceiver = new ScreenOnOffReceiver();

            SetContentView(Resource.Layout.HomeActivity);

            _drawerLayout = FindViewById<DrawerLayout>(Resource.Id.navDrawer);
            _drawerLayout.AddDrawerListener(this);

            _navigationView = FindViewById<NavigationView>(Resource.Id.navigation);
            _navigationView.SetNavigationItemSelectedListener(this);

            View navHeader = _navigationView.GetHeaderView(0);
            TextView txtMenuHeader = navHeader.FindViewById<TextView>(Resource.Id.txtMenuHeader);
            // When no customer is stored, the null-conditional yields null and the header shows no
            // name.
            txtMenuHeader.Text = GlobalBookerModel.Instance.Customer?.FirstName;

            InitializeLocationUpdateEvent();

            // The callback opens LoggedOutActivity first, then clears the back stack and finishes
            // this activity after a three-second delay. The logout menu item uses the same
            // sequence.
            FragmentsManager.Instance.LoadFragment(this, Resource.Id.frameContainer, new HomeFragment(() =>
            {
                StartActivity(new Intent(this, typeof(LoggedOutActivity)));
                Task.Delay(new TimeSpan(0, 0, 0, 3)).ContinueWith(t => { CloseActivity(); });
            }));

            // These handlers are attached to app-wide singletons and detached in OnDestroy.
            GlobalBookerModel.Instance.OnServiceProviderUpdated += InstanceOnOnServiceProviderUpdated;

            GlobalBookerModel.Instance.BookingHistory.BookingHistoryChanged += BookingHistoryOnBookingHistoryChanged;

            // SetupDrawer must run first because EnabledDisableCallOperator changes
            // _callOperatorMenuItem, which is null until the drawer is set up.
            SetupDrawer();
            EnabledDisableCallOperator(GlobalBookerModel.Instance.ServiceProviderDetail);
            // Creates the location client and request that OnResume uses, since OnResume runs
            // after OnCreate.
            SetupInitialLocationUpdate();

            FragmentsManager.Instance.OnCallFinish += InstanceOnOnCallFinish;
        }

        private void InstanceOnOnCallFinish(object sender, AppCompatActivity activity)
        {
            // OnCallFinish is shared through the singleton by every activity, so only the instance
            // passed as the argument finishes.
            if (activity == this)
                Finish();
        }

        private void InstanceOnOnServiceProviderUpdated(object sender, IList<ServiceProviderDetails> detail)
        {
            // The update may arrive off the UI thread; EnabledDisableCallOperator posts its menu
            // changes with RunOnUiThread.
            EnabledDisableCallOperator(detail);
        }

        private void BookingHistoryOnBookingHistoryChanged(object sender, EventArgs detail)
        {
            // Passes true so the menu is invalidated and the Bookings item's new visibility is
            // redrawn.
            ShowHideBookings(true);
        }

        /// <inheritdoc />
        protected override void OnStart()
        {
            base.OnStart();

            // The receivers stay registered from the first start until OnDestroy, so a start after
            // a stop does not register them a second time.
            if (_receiversRegistered)
                return;
            _receiversRegistered = true;

            // Push data arrives as local broadcasts with action "WLAPushData", which are delivered
            // only inside this app.
            LocalBroadcastManager.GetInstance(this).RegisterReceiver(_pushReceiver, new IntentFilter("WLAPushData"));

            IntentFilter intentFilter = new IntentFilter();
            intentFilter.AddAction(Intent.ActionScreenOn);
            intentFilter.AddAction(Intent.ActionScreenOff);
            // Screen on and off actions go through a context-registered receiver with one filter
            // holding both actions.
            RegisterReceiver(_screenOnOffReceiver, intentFilter);
        }

        /// <inheritdoc />
        protected override void OnDestroy()
        {
            // Mirrors the registrations and subscriptions made in OnCreate and OnStart.
            LocalBroadcastManager.GetInstance(this).UnregisterReceiver(_pushReceiver);
            UnregisterReceiver(_screenOnOffReceiver);
            FragmentsManager.Instance.OnCallFinish -= InstanceOnOnCallFinish;
            GlobalBookerModel.Instance.OnServiceProviderUpdated -= InstanceOnOnServiceProviderUpdated;
            // BookingHistory is checked for null before detaching, since the shared model's
            // property may be null at this point.
            if (GlobalBookerModel.Instance.BookingHistory != null)
                GlobalBookerModel.Instance.BookingHistory.BookingHistoryChanged -= BookingHistoryOnBookingHistoryChanged;
            FragmentsManager.Instance.ClearBackStack(this);

            base.OnDestroy();
        }

        /// <summary>
        /// The dialog is shown only when all of these hold: not returning from sleep mode or a
        /// notification, the dialog not already shown, a pause happened since the last check, and
        /// at least one current booking exists. Otherwise the split-payment handler is attached and
        /// location tracking starts.
        /// </summary>
        protected override async void OnResume()
        {
            base.OnResume();

            if (!GlobalBookerModel.Instance.GoingToSleepMode && _checkActiveBookingOnResume && !GlobalBookerModel.Instance.ResumeFromNotification &&
                     !GlobalBookerModel.Instance.BookAnotherRideDialogIsAlreadyShown && ((GlobalBookerModel.Instance.BookingHistory?.CurrentBookings?.Count ?? 0) > 0))
            {
                // Cleared before showing, so a later resume shows the dialog again only after
                // another pause.
                _checkActiveBookingOnResume = false;

                string title = Resources.GetString(Resource.String.book_another_taxi);
                // Uses the first current booking's pickup address. If any link in the chain is
                // null, the text ends with the trailing space only.
                string description = Resources.GetString(Resource.String.you_currently_have_booking) + " " +  GlobalBookerModel.Instance.BookingHistory?.CurrentBookings?.FirstOrDefault()?.Pickup?.Address?.FullTextAddress;
                BookAnotherTaxiDialogFragment bookAnotherTaxiDialog = new BookAnotherTaxiDialogFragment(title, description, Resources.GetString(Resource.String.book_another_taxi), Resources.GetString(Resource.String.return_to_active), new Action(OnBookAnotherTaxiSelected), new Action(OnReturnToActiveSelected));
                // Not cancelable, so the user must pick one of the two actions passed as
                // callbacks.
                bookAnotherTaxiDialog.Cancelable = false;
                bookAnotherTaxiDialog.Show(SupportFragmentManager, "Book Another Ride Dialog");
            }
            else
            {
                // Attached here or in OnBookAnotherTaxiSelected, and detached in every OnPause, so
                // each attach pairs with one detach.
                GlobalBookerModel.Instance.OnSplitPaymentBookingComplete += InstanceOnOnSplitPaymentBookingComplete;

                if (_isGooglePlayServicesInstalled)
                {
                    // The updates are requested before the last known location is read. The stored
                    // location may then come from either the callback or the cached fix.
                    await StartRequestingLocationUpdates();
                    await GetLastLocationFromDevice();
                }
            }

            // These flags are reset on every resume, whichever branch ran, so each one affects a
            // single resume.
            GlobalBookerModel.Instance.GoingToSleepMode = false;
            GlobalBookerModel.Instance.BookAnotherRideDialogIsAlreadyShown = false;
            GlobalBookerModel.Instance.ResumeFromNotification = false;

        }

        /// <summary>
        /// Start Stop Live tracking of current location.
        /// </summary>
        /// <param name="startLocationUpdate">Flag indicating whether to start (true) or stop (false) requesting location update.</param>
        private async Task StartStopLocationUpdate(bool startLocationUpdate)
        {
            // Start is ignored while updates are flagged as running. Stop is delegated to
            // StopRequestingLocationUpdates, which checks the same flag.
            if (startLocationUpdate)
            {
                if (_isRequestingLocationUpdates)
                {
                    return;
                }

                _isRequestingLocationUpdates = true;

                // The flag is set before awaiting, so a second start request during the await
                // returns early.
                await StartRequestingLocationUpdates();

                await GetLastLocationFromDevice();
            }
            else
            {
                StopRequestingLocationUpdates();
            }
        }

        private void InitializeLocationUpdateEvent()
        {
            if (_isGooglePlayServicesInstalled)
            {
                // Fragments raise OnHomeActivityFragment with true or false to start or stop
                // tracking through StartStopLocationUpdate.
                FragmentsManager.Instance.OnHomeActivityFragment += async (sender, startLocationUpdate) =>
                {
                    await StartStopLocationUpdate(startLocationUpdate);
                };
            }
        }

        /// <summary>
        /// Initial location update setup.
        /// </summary>
        private void SetupInitialLocationUpdate()
        {
            // The flag is marked true before any request is made, so StartStopLocationUpdate(true)
            // does nothing until a stop has cleared it.
            _isRequestingLocationUpdates = true;

            _isGooglePlayServicesInstalled = IsGooglePlayServicesInstalled();

            if (_isGooglePlayServicesInstalled)
            {
                // Balanced power accuracy with a 30000 ms interval between updates.
                _locationRequest = new LocationRequest()
                    .SetPriority(LocationRequest.PriorityBalancedPowerAccuracy)
                    .SetInterval(ThirtySeconds);

                // The first lambda stores location availability in the shared model. The second
                // stores each non-null location and raises OnLocationUpdate; null locations are
                // dropped without notifying.
                _locationCallback = new FusedLocationProviderCallback(locationAvailable =>
                {
                    GlobalBookerModel.Instance.IsLocationAvailable = locationAvailable;
                }, location =>
                {
                    if (location != null)
                    {
                        GlobalBookerModel.Instance.LastLocation = location;
                        OnLocationUpdate?.Invoke(this, null);
                    }
                });

                _fusedLocationProviderClient = LocationServices.GetFusedLocationProviderClient(this);
            }
        }

        private bool IsGooglePlayServicesInstalled()
        {
            // Returns a status code; only ConnectionResult.Success counts as installed.
            int queryResult = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);

            if (queryResult == ConnectionResult.Success)
            {
                Android.Util.Log.Info("HomeActivity", "Google Play Services is installed on this device.");
                return true;
            }

            // User-resolvable errors are only logged, with no resolution dialog shown. Every
            // non-success code returns false.
            if (GoogleApiAvailability.Instance.IsUserResolvableError(queryResult))
            {
                string errorString = GoogleApiAvailability.Instance.GetErrorString(queryResult);
                Android.Util.Log.Error("HomeActivity", "There is a problem with Google Play Services on this device: {0} - {1}", queryResult, errorString);
            }

            return false;
        }

        /// <summary>
        /// Start requesting location update.
        /// </summary>
        private async Task StartRequestingLocationUpdates()
        {
            // Needs the client and request from SetupInitialLocationUpdate, which exist only when
            // Play services were found.
            await _fusedLocationProviderClient.RequestLocationUpdatesAsync(_locationRequest, _locationCallback);
        }

        /// <summary>
        /// Stops location update.
        /// </summary>
        private async void StopRequestingLocationUpdates()
        {
            if (!_isRequestingLocationUpdates)
            {
                return;
            }

            // The flag is cleared before the await, so a second stop call made during removal
            // returns at once.
            _isRequestingLocationUpdates = false;

            // Removal uses the same callback instance that was registered, so that exact
            // registration is removed.
            if (_fusedLocationProviderClient != null)
                await _fusedLocationProviderClient?.RemoveLocationUpdatesAsync(_locationCallback);
        }

        /// <summary>
        /// Gets the last location from device, if available.
        /// </summary>
        private async Task GetLastLocationFromDevice()
        {
            // Can yield null when the device has no cached fix. That null is stored and
            // OnLocationUpdate is still raised, unlike in the update callback.
            Location location = await _fusedLocationProviderClient.GetLastLocationAsync();
            
            GlobalBookerModel.Instance.LastLocation = location;

            OnLocationUpdate?.Invoke(this, null);
        }

        /// <inheritdoc />
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    // The toolbar Home button opens the drawer from the start edge, and the item
                    // is still passed to the base class.
                    _drawerLayout.OpenDrawer(GravityCompat.Start);
                    break;
            }

            return base.OnOptionsItemSelected(item);
        }

        private void CloseActivity()
        {
            // The fragment back stack is cleared before finishing this activity.
            FragmentsManager.Instance.ClearBackStack(this);
            Finish();
        }

        private void EnabledDisableCallOperator(IList<ServiceProviderDetails> details)
        {
            // On devices without telephony, the Call Operator item is always hidden.
            if (PackageManager.HasSystemFeature(PackageManager.FeatureTelephony))
            {
                // The lifted comparison is false for both a null and an empty list, so both hide
                // the item.
                if (details?.Count > 0)
                {
                    if (_serviceProviders == null)
                        _serviceProviders = new List<ServiceProviderDetails>();
                    else
                        _serviceProviders.Clear();

                    foreach (var service in details)
                        _serviceProviders.Add(service?.Clone() as ServiceProviderDetails);

                    RunOnUiThread(() =>
                    {
                        // Menu changes are posted to the UI thread because provider updates can
                        // arrive from event handlers.
                        _callOperatorMenuItem?.SetVisible(_serviceProviders?.Count > 0);
                    });
                }
                else
                    RunOnUiThread(() =>
                    {
                        _callOperatorMenuItem?.SetVisible(false);
                    });
            }
            else
                RunOnUiThread(() =>
                {
                    _callOperatorMenuItem?.SetVisible(false);
                });
        }

        private void RequestCallPhonePermission(int requestCode)
        {
            // When a rationale is due, an indefinite Snackbar asks first and its OK button makes
            // the request. Otherwise the request is made at once. The result arrives in
            // OnRequestPermissionsResult with the same request code.
            if (ActivityCompat.ShouldShowRequestPermissionRationale(this, Manifest.Permission.CallPhone))
            {
                RunOnUiThread(() =>
                {
                    Snackbar.Make(Window.DecorView.RootView, Resource.String.enable_phone_permission, Snackbar.LengthIndefinite)
                        .SetAction(Resource.String.ok, a =>
                        {
                            ActivityCompat.RequestPermissions(this, new [] { Manifest.Permission.CallPhone }, requestCode);
                        })
                        .Show();
                });
            }
            else
            {
                ActivityCompat.RequestPermissions(this, new string[] { Manifest.Permission.CallPhone }, requestCode);
            }
        }

        /// <inheritdoc />
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            // Only request code 1001 is handled; other codes go straight to the base class.
            if (requestCode == 1001)
            {
                // A grant needs exactly one result and that result granted. Anything else shows an
                // indefinite unable-to-call Snackbar whose OK button only dismisses it.
                if (grantResults.Length == 1 && grantResults[0] == Android.Content.PM.Permission.Granted)
                {
                    if (requestCode == 1001)
                    {
                        // With zero or several providers nothing is called. With exactly one,
                        // ACTION_CALL calls its number directly.
                        if (_serviceProviders?.Count == 1)
                        {
                            string phoneNumber = _serviceProviders?.FirstOrDefault()?.ContactNo;
                            Intent intent = new Intent(Intent.ActionCall);
                            intent.SetData(Android.Net.Uri.Parse("tel:" + phoneNumber));
                            StartActivity(intent);
                        }
                    }
                }
                else
                {
                    RunOnUiThread(() =>
                    {
                        Snackbar.Make(Window.DecorView.RootView, Resource.String.unable_to_call, Snackbar.LengthIndefinite)
                            .SetAction(Resource.String.ok, a =>
                            {
                            })
                            .Show();
                    });
                }
            }

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// Every item follows the same steps: find it, set a 40×40 bitmap icon drawn by AppStyle in
        /// the menu icon color, tint a mutated copy of the drawable, and recolor its title.
        /// </summary>
        private void SetupDrawer()
        {
            _bookATaxiMenuItem = _navigationView.Menu.FindItem(Resource.Id.m_book_a_taxi);
            _bookATaxiMenuItem.SetIcon(new BitmapDrawable(Resources,
                AppStyle.ImageOfBookATaxiMenuIcon(new RectF(0, 0, 40, 40), Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)))));
            // Mutate gives this item its own drawable state, so the color filter does not change
            // other users of the same drawable.
            _bookATaxiMenuItem.Icon.Mutate()?.SetColorFilter(Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)));
            UpdateMenuTitleColor(_bookATaxiMenuItem);

            _ridePayMenuItem = _navigationView.Menu.FindItem(Resource.Id.m_ride_pay);
            _ridePayMenuItem.SetIcon(new BitmapDrawable(Resources,
                AppStyle.ImageOfRidePayMenuIcon(new RectF(0, 0, 40, 40), Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)))));
            _ridePayMenuItem.Icon.Mutate()?.SetColorFilter(Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)));
            UpdateMenuTitleColor(_ridePayMenuItem);
            // Visibility helpers are called without invalidation here; the single
            // InvalidateOptionsMenu at the end covers them all.
            ShowHideRidePay();

            _bookingsMenuItem = _navigationView.Menu.FindItem(Resource.Id.m_bookings);
            _bookingsMenuItem.SetIcon(new BitmapDrawable(Resources,
                AppStyle.ImageOfBookingMenuIcon(new RectF(0, 0, 40, 40), Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)))));
            _bookingsMenuItem.Icon.Mutate()?.SetColorFilter(Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)));
            UpdateMenuTitleColor(_bookingsMenuItem);
            ShowHideBookings();

            _favoriteMenuItem = _navigationView.Menu.FindItem(Resource.Id.m_favorites);
            _favoriteMenuItem.SetIcon(new BitmapDrawable(Resources,
                AppStyle.ImageOfFavouritesMenuIcon(new RectF(0, 0, 40, 40), Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)))));
            _favoriteMenuItem.Icon.Mutate()?.SetColorFilter(Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)));
            UpdateMenuTitleColor(_favoriteMenuItem);

            _profileMenuItem = _navigationView.Menu.FindItem(Resource.Id.m_profile);
            _profileMenuItem.SetIcon(new BitmapDrawable(Resources,
                AppStyle.ImageOfProfileMenuIcon(new RectF(0, 0, 40, 40), Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)))));
            _profileMenuItem.Icon.Mutate()?.SetColorFilter(Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)));
            UpdateMenuTitleColor(_profileMenuItem);

            _settingsMenuItem = _navigationView.Menu.FindItem(Resource.Id.m_settings);
            _settingsMenuItem.SetIcon(new BitmapDrawable(Resources,
                AppStyle.ImageOfSettingsMenuIcon(new RectF(0, 0, 40, 40), Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)))));
            _settingsMenuItem.Icon.Mutate()?.SetColorFilter(Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)));
            UpdateMenuTitleColor(_settingsMenuItem);

            _parentTrackerItem = _navigationView.Menu.FindItem(Resource.Id.m_parent_tracker);
            _parentTrackerItem.SetIcon(new BitmapDrawable(Resources,
                AppStyle.ImageOfParentTrackerMenuIcon(new RectF(0, 0, 40, 40), Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)))));
            _parentTrackerItem.Icon.Mutate()?.SetColorFilter(Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)));
            UpdateMenuTitleColor(_parentTrackerItem);
            ShowHideParentTracker();

            _promoCodeMenuItem = _navigationView.Menu.FindItem(Resource.Id.m_promo_codes);
            _promoCodeMenuItem.SetIcon(new BitmapDrawable(Resources,
                AppStyle.ImageOfPromocodeMenuIcon(new RectF(0, 0, 40, 40), Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)))));
            _promoCodeMenuItem.Icon.Mutate()?.SetColorFilter(Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)));
            UpdateMenuTitleColor(_promoCodeMenuItem);
            ShowHidePromoCodes();

            _shareMenuItem = _navigationView.Menu.FindItem(Resource.Id.m_share);
            _shareMenuItem.SetIcon(new BitmapDrawable(Resources,
                AppStyle.ImageOfShareMenuIcon(new RectF(0, 0, 40, 40), Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)))));
            _shareMenuItem.Icon.Mutate()?.SetColorFilter(Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)));
            UpdateMenuTitleColor(_shareMenuItem);

            _callOperatorMenuItem = _navigationView.Menu.FindItem(Resource.Id.m_call_operator);
            _callOperatorMenuItem.SetIcon(new BitmapDrawable(Resources,
                AppStyle.ImageOfCallOperatorMenuIcon(new RectF(0, 0, 40, 40), Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)))));
            _callOperatorMenuItem.Icon.Mutate()?.SetColorFilter(Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)));
            UpdateMenuTitleColor(_callOperatorMenuItem);

            _aboutMenuItem = _navigationView.Menu.FindItem(Resource.Id.m_about);
            _aboutMenuItem.SetIcon(new BitmapDrawable(Resources,
                AppStyle.ImageOfAboutMenuIcon(new RectF(0, 0, 40, 40), Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)))));
            _aboutMenuItem.Icon.Mutate()?.SetColorFilter(Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)));
            UpdateMenuTitleColor(_aboutMenuItem);

            _logoutMenuItem = _navigationView.Menu.FindItem(Resource.Id.m_logout);
            // Logout is drawn and tinted with the separate logout icon color instead of the shared
            // menu icon color.
            _logoutMenuItem.SetIcon(new BitmapDrawable(Resources,
                AppStyle.ImageOfLogoutMenuCanvas(new RectF(0, 0, 40, 40),
                    Color.ParseColor(Resources.GetString(Resource.String.menuLogoutIconColor)))));
            _logoutMenuItem.Icon.Mutate()?.SetColorFilter(Color.ParseColor(Resources.GetString(Resource.String.menuLogoutIconColor)));
            UpdateMenuTitleColor(_logoutMenuItem);

            InvalidateOptionsMenu();
        }

        private void UpdateMenuTitleColor(IMenuItem menuItem)
        {
            // The span covers the whole title, from 0 to its length, and is exclusive at both
            // ends.
            SpannableString menuTextColor = new SpannableString(menuItem.TitleFormatted);
            menuTextColor.SetSpan(new ForegroundColorSpan(Color.ParseColor(Resources.GetString(Resource.String.menuItemTextColor))), 0, menuTextColor.Length(), SpanTypes.ExclusiveExclusive);
            menuItem.SetTitle(menuTextColor);
        }

        private void ShowHideRidePay(bool inValidate = false)
        {
            // Comparing with == true makes a missing model or configuration hide the item.
            _ridePayMenuItem?.SetVisible(GlobalBookerModel.Instance?.AppConfiguration?.RidePayEnabled == true);
            if (inValidate) InvalidateOptionsMenu();
        }

        public void ShowHideRidePayForUserLocation(bool show = true)
        {
            // Shown only when Ride Pay is enabled and the caller passes true. The menu is always
            // invalidated.
            _ridePayMenuItem?.SetVisible(GlobalBookerModel.Instance?.AppConfiguration?.RidePayEnabled == true && show);
            InvalidateOptionsMenu();
        }

        private void ShowHideBookings(bool inValidate = false)
        {
            // Visible only when at least one booking exists; a null chain hides the item.
            _bookingsMenuItem?.SetVisible(GlobalBookerModel.Instance?.BookingHistory?.Bookings?.Any() == true);
            if (inValidate) InvalidateOptionsMenu();
        }

        private void ShowHidePromoCodes(bool inValidate = false)
        {
            // Shown only when the host settings enable promotion codes.
            _promoCodeMenuItem?.SetVisible(GlobalBookerModel.Instance?.HostConfigurationHome?.HostSettings?.PromotionCodesEnabled == true);
            if (inValidate) InvalidateOptionsMenu();
        }

        private void ShowHideParentTracker(bool inValidate = false)
        {
            // Shown only when TrackLorlaZaEnabled is true in the app configuration.
            _parentTrackerItem?.SetVisible(GlobalBookerModel.Instance?.AppConfiguration?.TrackLorlaZaEnabled == true);
            if (inValidate) InvalidateOptionsMenu();
        }

        /// <summary>
        /// The drawer listener callbacks are required by DrawerLayout.IDrawerListener and have
        /// empty bodies.
        /// </summary>
        public void OnDrawerClosed(View drawerView)
        {
        }

        public void OnDrawerOpened(View drawerView)
        {
        }

        public void OnDrawerSlide(View drawerView, float slideOffset)
        {
        }

        public void OnDrawerStateChanged(int newState)
        {
        }

        public bool OnNavigationItemSelected(IMenuItem menuItem)
        {
            // Listeners are told to clear booking state before any navigation, including the Book
            // a Taxi item.
            OnClearBooking?.Invoke(this, null);
            menuItem.SetChecked(false);

            if (menuItem == _bookATaxiMenuItem)
                FragmentsManager.Instance.ClearFragmentStack(this);
            else if (menuItem == _ridePayMenuItem)
                StartActivity(new Intent(this, typeof(RidePayActivity)));
            else if (menuItem == _bookingsMenuItem)
                StartActivity(new Intent(this, typeof(BookingsActivity)));
            else if (menuItem == _favoriteMenuItem)
                StartActivity(new Intent(this, typeof(FavouritesActivity)));
            else if (menuItem == _profileMenuItem)
                StartActivity(new Intent(this, typeof(ProfileActivity)));
            else if (menuItem == _settingsMenuItem)
                StartActivity(new Intent(this, typeof(SettingsActivity)));
            else if (menuItem == _parentTrackerItem)
                StartActivity(new Intent(this, typeof(ParentTrackerActivity)));
            else if (menuItem == _promoCodeMenuItem)
                StartActivity(new Intent(this, typeof(PromoCodesActivity)));
            else if (menuItem == _shareMenuItem)
                StartActivity(new Intent(this, typeof(ShareActivity)));
            else if (menuItem == _callOperatorMenuItem)
            {
                // ACTION_DIAL only opens the dialer with the number filled in, so this path needs
                // no call permission. It dials only when exactly one provider is stored.
                if (_callOperatorMenuItem.IsVisible)
                {
                    if (_serviceProviders?.Count == 1)
                    {
                        string phoneNumber = _serviceProviders?.FirstOrDefault()?.ContactNo;
                        Intent intent = new Intent(Intent.ActionDial);
                        intent.SetData(Android.Net.Uri.Parse("tel:" + phoneNumber));
                        StartActivity(intent);
                    }
                }
            }
            else if (menuItem == _aboutMenuItem)
            {
                StartActivity(new Intent(this, typeof(AboutActivity)));
            }
            else if (menuItem == _logoutMenuItem)
            {
                // The logout callback wraps its work in RunOnUiThread before starting
                // LoggedOutActivity and scheduling CloseActivity three seconds later.
                GlobalBookerModel.Instance.Logout(() =>
                {
                    RunOnUiThread(() =>
                    {
                        StartActivity(new Intent(this, typeof(LoggedOutActivity)));
                        Task.Delay(new TimeSpan(0, 0, 0, 3)).ContinueWith(t => { CloseActivity(); });
                    });
                });
            }

            // The drawer closes after every selection, and returning false leaves no item shown as
            // selected.
            _drawerLayout.CloseDrawers();

            return false;
        }

        public override void OnBackPressed()
        {
            AndroidX.Fragment.App.Fragment frag = SupportFragmentManager.FindFragmentById(Resource.Id.frameContainer);

            // A fragment in the container that implements IBackButton handles back itself.
            // ExecutePendingTransactions then applies any fragment transaction it queued right
            // away.
            if (frag is IBackButton backButton)
            {
                backButton.OnBackButtonClick();
                SupportFragmentManager.ExecutePendingTransactions();
            }
            else
            {
                // With an empty back stack the stack is cleared instead of calling the base back
                // handling.
                if (FragmentsManager.Instance.BackStackCount(this) == 0)
                {
                    ClearBackStack();
                }
                else
                    base.OnBackPressed();
            }
        }

        protected override void OnPause()
        {
            // Detached here to pair with the attach in OnResume or OnBookAnotherTaxiSelected.
            GlobalBookerModel.Instance.OnSplitPaymentBookingComplete -= InstanceOnOnSplitPaymentBookingComplete;
            // Arms the active-booking check for the next OnResume.
            _checkActiveBookingOnResume = true;
            base.OnPause();

            // Location updates continue while the activity is only paused; they are stopped when
            // it is finishing.
            if (IsFinishing)
                StopRequestingLocationUpdates();
        }

        public void ClearBackStack()
        {
            // Public so code holding this activity can reset the fragment stack through
            // FragmentsManager.
            FragmentsManager.Instance.ClearBackStack(this);
        }

        private async void OnBookAnotherTaxiSelected()
        {
            // Repeats the non-dialog branch of OnResume once the user chooses to book another
            // taxi.
            GlobalBookerModel.Instance.OnSplitPaymentBookingComplete += InstanceOnOnSplitPaymentBookingComplete;

            if (_isGooglePlayServicesInstalled)
            {
                await StartRequestingLocationUpdates();
                await GetLastLocationFromDevice();
            }
        }

        private void OnReturnToActiveSelected()
        {
            // Opens the booking status screen; this activity stays in the task.
            StartActivity(new Intent(this, typeof(BookingStatusActivity)));
        }
    }
}
