/*
 * Shows and edits a customer's booking defaults for the home service and, when roaming is enabled,
 * the roaming service, plus notification preferences, and sends the changes to GlobalBookerModel
 * when Save is pressed. OnCreateView clones the model's account details and both booking defaults
 * into working copies, wires three RecyclerViews to lists of row types, and ends with
 * ShowBookingSettings(true), which builds the home rows from the model's host configuration and
 * service details. Row clicks go to OnHomeSettingClicked or OnRoamingSettingClicked, which open
 * dialogs or push fragments whose callbacks write into the working copies and redraw the list.
 * Public query methods such as DefaultFleet, DefaultTip and IsNotificationEnabled answer from
 * those working copies, and the adapters are handed this instance through Fragment. Save picks the
 * visible panel and list, calls ChangeDefaults or ChangeDetails, and on success replaces the
 * working copy with a fresh clone from the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Adapters;
using NordeRo.GlobalBooker.CustomControl;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using Xamarin.Essentials;

namespace NordeRo.GlobalBooker.Fragments
{
	public class SettingsFragment : Fragment
	{
        private RelativeLayout _rootLayout;

        private TextView _lblTitle;
        private TextView _lblBooking;
        private TextView _lblNotification;
        private Button _btnSave;

        private LinearLayout _llBookingSettings;
        private LinearLayout _llNotificationSettings;

        /// <summary>
        /// Home/roaming switch. It is hidden when roaming is disabled, and then only the home list
        /// is ever shown.
        /// </summary>
        private HomeRoamingScopeBar _settings_type;

        private RecyclerView _rvHomeSettings;
        /// <summary>
        /// Row types for the home list. The adapter is built on this same list instance, so
        /// ShowBookingSettings clears and refills it in place and then calls NotifyDataSetChanged
        /// instead of swapping in a new list.
        /// </summary>
        private List<SettingType> _homeSettingsType;
        private SettingsListAdapter _homeSettingsAdapter;

        private RecyclerView _rvRoamingSettings;
        private List<SettingType> _roamingSettingsType;
        private SettingsListAdapter _roamingSettingsAdapter;

        private RecyclerView _rvNotificationSettings;
        /// <summary>
        /// Row types for the notification list, including the header entries. BindNotificationTypes
        /// fills it before the adapter is created.
        /// </summary>
        private List<NotificationSettingsType> _notificationSettingsType;
        private NotificationSettingsListAdapter _notificationSettingsAdapter;

        private LinearLayout _btnBookingSettings;
        private LinearLayout _btnNotificationSettings;

        /// <summary>
        /// Working copies cloned from the model. Row callbacks edit these, and Save sends them
        /// through ChangeDefaults or ChangeDetails.
        /// </summary>
        private CustomerBookingDefaults _homeBookingDefaults;
        private CustomerBookingDefaults _roamingBookingDefaults;
        private AccountDetails _accountDetails;
        private ProgressBar _progressBar;
        /// <summary>
        /// Working copy of the customer's notification flags. BindNotificationTypes sets it,
        /// toggles flip its fields, and a successful notification save replaces it.
        /// </summary>
        private CustomerSettings _customerSettings;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // Cloning means picker callbacks write to separate objects, which the model only
            // receives through ChangeDefaults on Save. A null model value leaves the working copy
            // null.
            _accountDetails = GlobalBookerModel.Instance.AccountDetails?.Clone() as AccountDetails;
            _homeBookingDefaults = GlobalBookerModel.Instance.HomeBookingDefaults?.Clone() as CustomerBookingDefaults;
            _roamingBookingDefaults = GlobalBookerModel.Instance.RoamingBookingDefaults?.Clone() as CustomerBookingDefaults;

            // Inflated with no parent, so the root layout is returned as is and the fragment
            // machinery attaches it.
            Android.Views.View rootView = inflater.Inflate(Resource.Layout.SettingsFragment, null);

            _rootLayout = rootView.FindViewById<RelativeLayout>(Resource.Id.rootLayout);

            var toolbar = rootView.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            toolbar?.SetBackgroundColor(new Android.Graphics.Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));
            (Activity as AndroidX.AppCompat.App.AppCompatActivity).SetSupportActionBar(toolbar);
            (Activity as AndroidX.AppCompat.App.AppCompatActivity).SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            // The menu icon is drawn at 75 by 75 in the colour parsed from the menuIconColor
            // string resource and set as the up indicator, replacing the default back arrow.
            var menuIcon = AppStyle.ImageOfHomeMenuIcon(new RectF(0, 0, 75, 75), Android.Graphics.Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)));
            (Activity as AndroidX.AppCompat.App.AppCompatActivity).SupportActionBar.SetHomeAsUpIndicator(new BitmapDrawable(Resources, menuIcon));

            _lblTitle = rootView.FindViewById<TextView>(Resource.Id.lblTitle);

            _lblBooking = rootView.FindViewById<TextView>(Resource.Id.lblBooking);
            _lblNotification = rootView.FindViewById<TextView>(Resource.Id.lblNotification);
            // The booking tab starts selected to match the booking panel, which is the one visible
            // at start.
            _lblBooking.Selected = true;

            _btnSave = rootView.FindViewById<Button>(Resource.Id.btnSave);
            // Save targets whatever is on screen. The booking panel saves the visible home or
            // roaming list, and the notification panel saves _customerSettings. If the booking
            // panel is visible but neither list is, nothing is sent.
            _btnSave.Click += (sender, args) =>
            {
                if (_llBookingSettings.Visibility == Android.Views.ViewStates.Visible)
                {
                    if (_rvHomeSettings.Visibility == Android.Views.ViewStates.Visible)
                    {
                        // The progress bar is shown before the request starts, and the callback
                        // hides it whether the request succeeded or failed.
                        Activity?.RunOnUiThread(() => { _progressBar.Visibility = Android.Views.ViewStates.Visible; });
                        // Only the home save sends the account details, with true as the third
                        // argument. The roaming call below passes null and false in those places.
                        GlobalBookerModel.Instance.ChangeDefaults(_homeBookingDefaults, _accountDetails, true, (string errorMessage) =>
                        {
                            Activity?.RunOnUiThread(() =>
                            {
                                _progressBar.Visibility = Android.Views.ViewStates.Gone;
                                // An empty or whitespace error message counts as success. Any
                                // other text is shown to the user as the failure reason.
                                if (string.IsNullOrWhiteSpace(errorMessage))
                                {
                                    MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.booking_settings), Resources.GetString(Resource.String.settings_change_success), Activity, false, null);
                                    // After a successful save, a clone of the model's home
                                    // defaults becomes the working copy and the list is redrawn
                                    // from it.
                                    _homeBookingDefaults = GlobalBookerModel.Instance.HomeBookingDefaults?.Clone() as CustomerBookingDefaults;
                                    _homeSettingsAdapter.NotifyDataSetChanged();
                                }
                                else
                                    MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.booking_settings), errorMessage, Activity, false, null);
                            });
                        });
                    }
                    else if (_rvRoamingSettings.Visibility == Android.Views.ViewStates.Visible)
                    {
                        Activity?.RunOnUiThread(() => { _progressBar.Visibility = Android.Views.ViewStates.Visible; });
                        GlobalBookerModel.Instance.ChangeDefaults(_roamingBookingDefaults, null, false, (string errorMessage) =>
                        {
                            Activity?.RunOnUiThread(() =>
                            {
                                _progressBar.Visibility = Android.Views.ViewStates.Gone;
                                if (string.IsNullOrWhiteSpace(errorMessage))
                                {
                                    MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.booking_settings), Resources.GetString(Resource.String.settings_change_success), Activity, false, null);
                                    // After a successful save, a clone of the model's roaming
                                    // defaults becomes the working copy and the list is redrawn
                                    // from it.
                                    _roamingBookingDefaults = GlobalBookerModel.Instance.RoamingBookingDefaults?.Clone() as CustomerBookingDefaults;
                                    _roamingSettingsAdapter.NotifyDataSetChanged();
                                }
                                else
                                    MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.booking_settings), errorMessage, Activity, false, null);
                            });
                        });
                    }
                }
                else
                {
                    Activity?.RunOnUiThread(() => { _progressBar.Visibility = Android.Views.ViewStates.Visible; });
                    // Sends the customer's current main details, taken directly from the model,
                    // together with the edited notification settings clone.
                    GlobalBookerModel.Instance.ChangeDetails(GlobalBookerModel.Instance.Customer?.CustomerDetailsMain, _customerSettings, (bool success, string errorMessage) =>
                    {
                        Activity?.RunOnUiThread(() => { _progressBar.Visibility = Android.Views.ViewStates.Gone; });

                        if (success)
                        {
                            MessageDisplayManager.Instance.DisplayAlertBox(Resources.GetString(Resource.String.notification_settings), Resources.GetString(Resource.String.settings_change_success), Activity, false, null);

                            // Replacing the clone after success makes later toggles start from
                            // what the model now holds.
                            _customerSettings = GlobalBookerModel.Instance?.Customer?.Settings?.Clone() as CustomerSettings;
                            _notificationSettingsAdapter.NotifyDataSetChanged();
                        }
                        else
                        {
                            // A failed notification save shows a dialog with the error message
                            // instead of the alert box used for booking failures.
                            new LORRIRIAAlertDialogFragment(Resources.GetString(Resource.String.notification_settings_update_failed), errorMessage, null)?.Show(ParentFragmentManager, "Notification Settings Update Failed Dialog");
                        }
                    });
                }
            };

            _llBookingSettings = rootView.FindViewById<LinearLayout>(Resource.Id.llBookingSettings);
            _llNotificationSettings = rootView.FindViewById<LinearLayout>(Resource.Id.llNotificationSettings);

            _settings_type = rootView.FindViewById<HomeRoamingScopeBar>(Resource.Id.settings_type);
            // With roaming disabled no handler is attached, so the list shown by
            // ShowBookingSettings(true) at the end of this method is the only one.
            if (GlobalBookerModel.Instance.AppConfiguration.RoamingEnabled)
            {
                _settings_type.RadioGroup.OnCheckedChanged += (sender, id) =>
                {
                    // Any checked id other than home_settings shows the roaming list.
                    ShowBookingSettings(id == Resource.Id.home_settings);
                };
            }
            else
            {
                _settings_type.Visibility = Android.Views.ViewStates.Gone;
            }

            _rvHomeSettings = rootView.FindViewById<RecyclerView>(Resource.Id.rvHomeSettings);
            _homeSettingsType = new List<SettingType>();
            // The adapter receives the Fragment method, which returns this instance, together with
            // the click handler for this list. The true argument marks it as the home adapter, and
            // the roaming adapter below gets false.
            _homeSettingsAdapter = new SettingsListAdapter(_homeSettingsType, true, Fragment, OnHomeSettingClicked);
            var homeLayoutManager = new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false);
            _rvHomeSettings.SetLayoutManager(homeLayoutManager);
            _rvHomeSettings.SetAdapter(_homeSettingsAdapter);
            _rvHomeSettings.SetItemAnimator(new DefaultItemAnimator());
            var homeDividerItemDecoration = new DividerItemDecoration(_rvHomeSettings.Context, homeLayoutManager.Orientation);
            _rvHomeSettings.AddItemDecoration(homeDividerItemDecoration);

            _rvRoamingSettings = rootView.FindViewById<RecyclerView>(Resource.Id.rvRoamingSettings);
            _roamingSettingsType = new List<SettingType>();
            _roamingSettingsAdapter = new SettingsListAdapter(_roamingSettingsType, false, Fragment, OnRoamingSettingClicked);
            var roamingLayoutManager = new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false);
            _rvRoamingSettings.SetLayoutManager(roamingLayoutManager);
            _rvRoamingSettings.SetAdapter(_roamingSettingsAdapter);
            _rvRoamingSettings.SetItemAnimator(new DefaultItemAnimator());
            var roamingDividerItemDecoration = new DividerItemDecoration(_rvRoamingSettings.Context, roamingLayoutManager.Orientation);
            _rvRoamingSettings.AddItemDecoration(roamingDividerItemDecoration);

            _rvNotificationSettings = rootView.FindViewById<RecyclerView>(Resource.Id.rvNotificationSettings);
            _notificationSettingsType = new List<NotificationSettingsType>();
            // Must run before the adapter below is built, so the list and _customerSettings are
            // filled when it first binds.
            BindNotificationTypes();
            // Each click flips one flag on _customerSettings and redraws. Header entries match no
            // case and change nothing. The change stays local until Save.
            _notificationSettingsAdapter = new NotificationSettingsListAdapter(_notificationSettingsType, Fragment, (NotificationSettingsType notificationType) =>
            {
                switch (notificationType)
                {
                    case NotificationSettingsType.EmailOnApproach:
                        _customerSettings.EmailOnApproach = !_customerSettings.EmailOnApproach;
                        break;
                    case NotificationSettingsType.MessageOnApproach:
                        _customerSettings.SMSOnApproach = !_customerSettings.SMSOnApproach;
                        break;
                    case NotificationSettingsType.BookingAccept:
                        _customerSettings.SoundOnAccept = !_customerSettings.SoundOnAccept;
                        break;
                    case NotificationSettingsType.CarOnApproach:
                        _customerSettings.SoundOnApproach = !_customerSettings.SoundOnApproach;
                        break;
                }
                _notificationSettingsAdapter.NotifyDataSetChanged();
            });
            var notificationLayoutManager = new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false);
            _rvNotificationSettings.SetLayoutManager(notificationLayoutManager);
            _rvNotificationSettings.SetAdapter(_notificationSettingsAdapter);
            _rvNotificationSettings.SetItemAnimator(new DefaultItemAnimator());
            var notificationItemDecoration = new DividerItemDecoration(_rvNotificationSettings.Context, notificationLayoutManager.Orientation);
            _rvNotificationSettings.AddItemDecoration(notificationItemDecoration);

            _btnBookingSettings = rootView.FindViewById<LinearLayout>(Resource.Id.btnBookingSettings);
            // Switches to the booking panel and its tab label. It does not change which of the
            // home and roaming lists is showing.
            _btnBookingSettings.Click += (sender, args) =>
            {
                _lblTitle.Text = Resources.GetString(Resource.String.booking_settings);

                _llBookingSettings.Visibility = Android.Views.ViewStates.Visible;
                _llNotificationSettings.Visibility = Android.Views.ViewStates.Gone;

                _lblBooking.Selected = true;
                _lblNotification.Selected = false;
            };

            _btnNotificationSettings = rootView.FindViewById<LinearLayout>(Resource.Id.btnNotificationSettings);
            _btnNotificationSettings.Click += (sender, args) =>
            {
                _lblTitle.Text = Resources.GetString(Resource.String.notification_settings);

                _llBookingSettings.Visibility = Android.Views.ViewStates.Gone;
                _llNotificationSettings.Visibility = Android.Views.ViewStates.Visible;

                _lblNotification.Selected = true;
                _lblBooking.Selected = false;
            };

            _progressBar = rootView.FindViewById<ProgressBar>(Resource.Id.progressBar);
            // Runs last because it needs both RecyclerViews, the row lists and the adapters
            // created above. It shows the home list first, whatever the scope bar's state.
            ShowBookingSettings(true);
            return rootView;
        }

        /// <summary>
        /// Subscribing here and unsubscribing in OnPause keeps exactly one handler attached while
        /// the fragment is resumed, so repeated resumes do not stack handlers.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            GlobalBookerModel.Instance.AccountDetailsChanged += OnAccountDetailsChanged;
        }

        public override void OnPause()
        {
            GlobalBookerModel.Instance.AccountDetailsChanged -= OnAccountDetailsChanged;
            base.OnPause();
        }

        /// <summary>
        /// Re-clones the model's account details into the working copy, replacing any account
        /// picked in the AccountFragment flow. Only the home list is redrawn.
        /// </summary>
        private void OnAccountDetailsChanged(object sender, EventArgs e)
        {
            _accountDetails = GlobalBookerModel.Instance.AccountDetails?.Clone() as AccountDetails;

            // The redraw is posted through RunOnUiThread because view updates need the UI thread,
            // whatever thread raises the event. If the fragment has no Activity, nothing is
            // redrawn.
            Activity?.RunOnUiThread(() =>
            {
                _homeSettingsAdapter.NotifyDataSetChanged();
            });
        }

        /// <summary>
        /// Returns true for every input, null included. It is passed as checkDuplicateNameFunc to
        /// AddCardFragment.
        /// </summary>
        public bool IsValidProfileName(string profileName)
        {
            return true;
        }

        /// <summary>
        /// Shows one list, hides the other, and rebuilds the shown list's row types from the model.
        /// Row order follows the checks below: Payment, CarType, Tip (home only), PreferredDriver,
        /// Account, Card. For example, a home fleet accepting Account and Card, with tips, a
        /// gateway URL, fleets, the preferred driver option and the account option all enabled,
        /// yields all six rows in that order.
        /// </summary>
        private void ShowBookingSettings(bool isHome)
        {
            var model = GlobalBookerModel.Instance;
            if (isHome)
            {
                _rvHomeSettings.Visibility = Android.Views.ViewStates.Visible;
                _rvRoamingSettings.Visibility = Android.Views.ViewStates.Gone;

                _homeSettingsType.Clear();
                var hostConfiguration = model.HostConfigurationHome;
                var serviceDetails = model.HomeServiceDetails;
                // If any of the three is null, the home list stays empty after the Clear above. In
                // that case no NotifyDataSetChanged is issued either.
                if (hostConfiguration?.HostSettings != null && serviceDetails != null && _homeBookingDefaults != null)
                {
                    // The home fleet is the service fleet whose Identifier equals the default
                    // FleetID under ordinal, case-sensitive comparison. No match leaves fleet
                    // null, which drops the Payment, Account and Card rows.
                    var fleet = serviceDetails.FleetSettings?.FirstOrDefault(fs => string.CompareOrdinal(_homeBookingDefaults.FleetID, fs.Identifier) == 0);
                    if (fleet?.PaymentMethods?.Count > 0)
                        _homeSettingsType.Add(SettingType.Payment);

                    if (hostConfiguration.Fleets?.Count > 0)
                        _homeSettingsType.Add(SettingType.CarType);

                    if (serviceDetails?.Tips?.Count() > 0 && serviceDetails?.DefaultPaymentGateway != null)
                    {
                        _homeSettingsType.Add(SettingType.Tip);

                        // Clears a stored tip that the service no longer offers. For example,
                        // TipID "T9" with tips "T1" and "T2" becomes empty. The check only runs
                        // when the Tip row is shown.
                        if (!string.IsNullOrWhiteSpace(_homeBookingDefaults.TipID) && (serviceDetails?.Tips?.FirstOrDefault(t => string.CompareOrdinal(t.Identifier, _homeBookingDefaults.TipID) == 0) == null))
                            _homeBookingDefaults.TipID = string.Empty;
                    }

                    if (hostConfiguration.HostSettings.PreferredDriverEnabled)
                        _homeSettingsType.Add(SettingType.PreferredDriver);

                    if (fleet?.PaymentMethods?.Contains(BookingPaymentMethod.Account) == true && hostConfiguration?.HostSettings?.ShowAccountBookingOption == true)
                        _homeSettingsType.Add(SettingType.Account);

                    if (fleet?.PaymentMethods?.Contains(BookingPaymentMethod.Card) == true && serviceDetails?.DefaultPaymentGateway != null && !string.IsNullOrWhiteSpace(serviceDetails?.DefaultPaymentGateway?.DecryptedURL))
                        _homeSettingsType.Add(SettingType.Card);

                    _homeSettingsAdapter.NotifyDataSetChanged();
                }
            }
            else
            {
                _rvHomeSettings.Visibility = Android.Views.ViewStates.Gone;
                _rvRoamingSettings.Visibility = Android.Views.ViewStates.Visible;

                // Unlike the home branch, the roaming rows are rebuilt even when configuration or
                // defaults are missing. Each check then fails through its null-conditional, and
                // the list is redrawn empty.
                _roamingSettingsType.Clear();
                var hostConfiguration = model.HostConfigurationRoaming;
                var serviceDetails = model.RoamingServiceDetails;
                FleetServiceSettings fleet = null;
                if (hostConfiguration?.HostSettings != null && serviceDetails != null && _roamingBookingDefaults != null)
                {
                    // Fleet is only looked up when configuration, service details and defaults all
                    // exist, so a non-null fleet also means hostConfiguration was non-null.
                    fleet = serviceDetails.FleetSettings?.FirstOrDefault(fs => string.CompareOrdinal(_roamingBookingDefaults.FleetID, fs.Identifier) == 0);
                }

                if (fleet?.PaymentMethods?.Count > 0)
                    _roamingSettingsType.Add(SettingType.Payment);

                if (hostConfiguration?.Fleets?.Count > 0)
                    _roamingSettingsType.Add(SettingType.CarType);

                if (hostConfiguration?.HostSettings?.PreferredDriverEnabled == true)
                    _roamingSettingsType.Add(SettingType.PreferredDriver);

                // The plain access to hostConfiguration.HostSettings is reached only after fleet
                // proved non-null, which by the lookup above means hostConfiguration is non-null.
                if (fleet?.PaymentMethods?.Contains(BookingPaymentMethod.Account) == true && hostConfiguration.HostSettings?.ShowAccountBookingOption == true)
                    _roamingSettingsType.Add(SettingType.Account);

                if (fleet?.PaymentMethods?.Contains(BookingPaymentMethod.Card) == true && serviceDetails?.DefaultPaymentGateway != null && !string.IsNullOrWhiteSpace(serviceDetails?.DefaultPaymentGateway?.DecryptedURL))
                    _roamingSettingsType.Add(SettingType.Card);

                _roamingSettingsAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Reloads _customerSettings from the model and lays out the rows: an on-approach header,
        /// email, optional SMS, a sound header, then accept and approach sounds.
        /// </summary>
        private void BindNotificationTypes()
        {
            var model = GlobalBookerModel.Instance;
            _customerSettings = model.Customer?.Settings?.Clone() as CustomerSettings;
            _notificationSettingsType.Clear();
            _notificationSettingsType.Add(NotificationSettingsType.OnApproachHeader);
            _notificationSettingsType.Add(NotificationSettingsType.EmailOnApproach);
            // The SMS row depends on the home host settings only, since this screen has a single
            // notification list.
            if (model?.HostConfigurationHome?.HostSettings?.SMSOnApproachEnabled == true)
                _notificationSettingsType.Add(NotificationSettingsType.MessageOnApproach);
            _notificationSettingsType.Add(NotificationSettingsType.SoundNotificationHeader);
            _notificationSettingsType.Add(NotificationSettingsType.BookingAccept);
            _notificationSettingsType.Add(NotificationSettingsType.CarOnApproach);
        }

        public SettingsFragment Fragment()
        {
            return this;
        }

        public void OnBackButtonClick()
        {
            FragmentsManager.Instance.RemoveFragment(Activity as AndroidX.AppCompat.App.AppCompatActivity, this, true, true);
        }

        /// <summary>
        /// Null settings read as off. Header and other types return true through the default case.
        /// </summary>
        public bool IsNotificationEnabled(NotificationSettingsType type)
        {
            switch(type)
            {
                case NotificationSettingsType.EmailOnApproach:
                    return _customerSettings?.EmailOnApproach ?? false;
                case NotificationSettingsType.MessageOnApproach:
                    return _customerSettings?.SMSOnApproach ?? false;
                case NotificationSettingsType.BookingAccept:
                    return _customerSettings?.SoundOnAccept ?? false;
                case NotificationSettingsType.CarOnApproach:
                    return _customerSettings?.SoundOnApproach ?? false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Returns the host-configuration fleet whose Identifier matches the working FleetID, or
        /// null. string.CompareOrdinal treats two nulls as equal, so with no FleetID a fleet with a
        /// null Identifier would match.
        /// </summary>
        public FleetDetails DefaultFleet(bool isHome)
        {
            var bookingDefaults = isHome ? _homeBookingDefaults : _roamingBookingDefaults;
            var hostConfiguration = isHome ? GlobalBookerModel.Instance.HostConfigurationHome : GlobalBookerModel.Instance.HostConfigurationRoaming;
            var fleet = hostConfiguration?.Fleets?.FirstOrDefault(fs => string.CompareOrdinal(fs.Identifier, bookingDefaults?.FleetID) == 0);
            return fleet;
        }

        /// <summary>
        /// A null fleet argument falls back to the working default fleet. A null fleet after that
        /// fallback gives a null car type.
        /// </summary>
        public CarType DefaultCarType(FleetDetails fleet, bool isHome)
        {
            if (fleet == null)
                fleet = DefaultFleet(isHome);

            var bookingDefaults = isHome ? _homeBookingDefaults : _roamingBookingDefaults;
            return fleet?.FindCarType(bookingDefaults?.CarTypeID);
        }

        /// <summary>
        /// Trims both sides before comparing, so a stored TipID " T1 " matches a tip with
        /// Identifier "T1". A blank or missing TipID returns null without searching.
        /// </summary>
        public TipInfo DefaultTip(bool isHome)
        {
            var bookingDefaults = isHome ? _homeBookingDefaults : _roamingBookingDefaults;
            var defaultServiceDetails = isHome ? GlobalBookerModel.Instance.HomeServiceDetails : GlobalBookerModel.Instance.RoamingServiceDetails;
            return !string.IsNullOrWhiteSpace(bookingDefaults?.TipID) ? defaultServiceDetails?.Tips?.FirstOrDefault(t => string.CompareOrdinal(t.Identifier?.Trim(), bookingDefaults?.TipID?.Trim()) == 0) : null;
        }

        /// <summary>
        /// A stored None is replaced by the matching fleet's DefaultPaymentMethod. Any other stored
        /// value is returned as is. With null defaults, the comparison null == None is false, so
        /// the else branch returns None through the null-coalescing operator.
        /// </summary>
        public BookingPaymentMethod DefaultPaymentMethod(bool isHome)
        {
            var bookingDefaults = isHome ? _homeBookingDefaults : _roamingBookingDefaults;
            var defaultServiceDetails = isHome ? GlobalBookerModel.Instance.HomeServiceDetails : GlobalBookerModel.Instance.RoamingServiceDetails;
            if (bookingDefaults?.PaymentMethod == BookingPaymentMethod.None)
            {
                // The unguarded bookingDefaults.FleetID cannot throw here, because a null
                // bookingDefaults fails the None test above.
                var fleetServiceSettings = defaultServiceDetails?.FleetSettings?.FirstOrDefault(fs => string.CompareOrdinal(fs.Identifier, bookingDefaults.FleetID) == 0);
                if(fleetServiceSettings != null)
                    return fleetServiceSettings.DefaultPaymentMethod;
            }
            else
                return bookingDefaults?.PaymentMethod ?? BookingPaymentMethod.None;

            return BookingPaymentMethod.None;
        }

        public string PaymentMethodDescription(bool isHome, BookingPaymentMethod paymentMethod)
        {
            var bookingDefaults = isHome ? _homeBookingDefaults : _roamingBookingDefaults;
            var defaultServiceDetails = isHome ? GlobalBookerModel.Instance.HomeServiceDetails : GlobalBookerModel.Instance.RoamingServiceDetails;
            // None is described with the cash string, and so is any method when the working
            // FleetID matches no fleet.
            if (paymentMethod == BookingPaymentMethod.None)
                return Resources.GetString(Resource.String.cash);
            else
            {
                var fleetServiceSettings = defaultServiceDetails?.FleetSettings?.FirstOrDefault(fs => string.CompareOrdinal(fs.Identifier, bookingDefaults?.FleetID) == 0);
                if (fleetServiceSettings != null)
                    return fleetServiceSettings.PaymentMethodDescription(paymentMethod);
                else
                    return Resources.GetString(Resource.String.cash);
            }
        }

        public string PreferredDriver(bool isHome)
        {
            // The interpolation turns a null driver number into an empty string, while 42 becomes
            // "42".
            return $"{(isHome ? _homeBookingDefaults?.PreferredDriverNumber : _roamingBookingDefaults?.PreferredDriverNumber)}";
        }

        public string AccountDetails(bool isHome)
        {
            // Home returns the account number from the model's account details, not from the
            // working copy. Roaming always returns an empty string.
            return isHome ? GlobalBookerModel.Instance?.AccountDetails?.AccountNumber : string.Empty;
        }

        public string CardTitle(bool isHome)
        {
            // The label depends only on whether the scope's registered card list has entries. A
            // null list gets the add-card label.
            var cards = isHome ? GlobalBookerModel.Instance?.RegisteredCards?.HomeCards : GlobalBookerModel.Instance?.RegisteredCards?.RoamingCards;
            if (cards?.Count > 0)
                return Resources.GetString(Resource.String.registered_credit_card);
            else
                return Resources.GetString(Resource.String.add_credit_card);
        }

        /// <summary>
        /// Dispatches a home row click. Each branch opens a picker or fragment whose callback
        /// writes the choice into _homeBookingDefaults or _accountDetails and redraws the home
        /// list. fleetSettings is resolved first because the payment picker needs the fleet's
        /// options.
        /// </summary>
        private void OnHomeSettingClicked(SettingType type)
        {
            var serviceDetails = GlobalBookerModel.Instance.HomeServiceDetails;
            var fleetSettings = serviceDetails?.FleetSettings?.FirstOrDefault(fs => string.CompareOrdinal(fs.Identifier, _homeBookingDefaults?.FleetID) == 0);
            if (type == SettingType.Payment)
            {
                // Opens with the effective method, so a stored None shows the fleet's default as
                // selected.
                var dialogFragment = new PaymentSelectionDialogFragment(fleetSettings, DefaultPaymentMethod(true), false, fleetSettings?.BookingPaymentFacilities, method =>
                {
                    _homeBookingDefaults.PaymentMethod = method;
                    _homeSettingsAdapter.NotifyDataSetChanged();
                });
                dialogFragment.Show(ParentFragmentManager, "Select Payment Type");
            }
            else if (type == SettingType.CarType)
            {
                var hostConfiguration = GlobalBookerModel.Instance.HostConfigurationHome;
                var defaultFleet = DefaultFleet(true);
                var defaultCarType = DefaultCarType(defaultFleet, true);
                var dialogFragment = new CarTypeSelectionDialogFragment(hostConfiguration.Fleets, defaultFleet, defaultCarType, (FleetDetails fleet, CarType carType) =>
                {
                    // A null fleet or car type from the picker stores a null identifier.
                    _homeBookingDefaults.FleetID = fleet?.Identifier?.Clone() as string;
                    _homeBookingDefaults.CarTypeID = carType?.Identifier?.Clone() as string;
                    _homeSettingsAdapter.NotifyDataSetChanged();
                });
                dialogFragment.Show(ParentFragmentManager, Resources.GetString(Resource.String.select_car_type));
            }
            else if (type == SettingType.Tip)
            {
                // The picker gets a clone of the current tip, or null when none is set. Choosing
                // no tip stores a null TipID.
                var defaultTip = DefaultTip(true)?.Clone() as TipInfo;
                DialogFragment dialogFragment = new TipSelectionDialogFragment(defaultTip, false, tip =>
                {
                    _homeBookingDefaults.TipID = tip?.Identifier;
                    _homeSettingsAdapter.NotifyDataSetChanged();
                });
                dialogFragment.Show(ParentFragmentManager, "Select Tip");
            }
            else if(type == SettingType.Account)
            {
                // The chosen account goes into _accountDetails, which the home Save sends along.
                // The callback removes the account fragment before redrawing.
                FragmentsManager.Instance.AddFragment(Activity as AndroidX.AppCompat.App.AppCompatActivity, Resource.Id.frameContainer, new AccountFragment((AccountDetails accountDetails, AccountFragment fragment) =>
                {
                    _accountDetails = accountDetails?.Clone() as NordeRo.GlobalBooker.Models.AccountDetails;
                    FragmentsManager.Instance.RemoveFragment(Activity as AndroidX.AppCompat.App.AppCompatActivity, fragment, true, true);
                    _homeSettingsAdapter.NotifyDataSetChanged();
                }));
            }
            else if(type == SettingType.Card)
            {
                var registeredCards = GlobalBookerModel.Instance?.RegisteredCards?.HomeCards;
                var paymentGateway = serviceDetails?.DefaultPaymentGateway?.Clone() as PaymentGatewaySettings;
                // With registered cards, the registered-cards screen is pushed. Otherwise the
                // add-card screen is pushed, with the same return handling.
                if (registeredCards?.Count > 0)
                    FragmentsManager.Instance.AddFragment(Activity as AndroidX.AppCompat.App.AppCompatActivity, Resource.Id.frameContainer, new RegisteredCardsFragment(isUseCase:true, paymentGateway:paymentGateway, cardRegistration:null, (RegisteredCardsFragment registeredCardsFragment) =>
                    {
                        FragmentsManager.Instance.RemoveFragment(Activity as AndroidX.AppCompat.App.AppCompatActivity, registeredCardsFragment, true, true);
                        // On return the working home defaults are re-cloned from the model, so
                        // unsaved home edits made before opening the card screen are replaced.
                        _homeBookingDefaults = GlobalBookerModel.Instance.HomeBookingDefaults?.Clone() as CustomerBookingDefaults;
                        _homeSettingsAdapter.NotifyDataSetChanged();
                    }));
                else
                    FragmentsManager.Instance.AddFragment(Activity as AndroidX.AppCompat.App.AppCompatActivity, Resource.Id.frameContainer, new AddCardFragment(paymentGateway, isHomeGateway:true, addAsDefault:false, canBeSkipped:false, callbackAction: (bool isSuccess, CreditCardRegistration registration, AddCardFragment addCardFragment) =>
                    {
                        FragmentsManager.Instance.RemoveFragment(Activity as AndroidX.AppCompat.App.AppCompatActivity, addCardFragment, true, true);
                        // The reload runs whatever isSuccess reports, so a failed or cancelled add
                        // also refreshes the working copy from the model.
                        _homeBookingDefaults = GlobalBookerModel.Instance.HomeBookingDefaults?.Clone() as CustomerBookingDefaults;
                        _homeSettingsAdapter.NotifyDataSetChanged();
                    }, checkDuplicateNameFunc: IsValidProfileName));
            }
            else if(type == SettingType.PreferredDriver)
            {
                // The dialog is pre-filled with the current number, and a null number shows as
                // empty text.
                var dialogFragment = new AccountInfoDialogFragment(Resources.GetString(Resource.String.preferred_driver), _homeBookingDefaults.PreferredDriverNumber.ToString(), true, false, (string driverNumberStr) =>
                {
                    // Blank input clears the preferred driver. Input that parses as an int, such
                    // as "17", stores 17. Unparsable input such as "abc" leaves the value
                    // unchanged and skips the redraw.
                    if (!string.IsNullOrWhiteSpace(driverNumberStr))
                    {
                        bool result = Int32.TryParse(driverNumberStr, out int number);
                        if (result)
                        {
                            _homeBookingDefaults.PreferredDriverNumber = number;
                            _homeSettingsAdapter.NotifyDataSetChanged();
                        }
                    }
                    else
                    {
                        _homeBookingDefaults.PreferredDriverNumber = null;
                        _homeSettingsAdapter.NotifyDataSetChanged();
                    }
                }, true);
                dialogFragment.Show(ParentFragmentManager, "Driver Number Dialog");
            }
        }

        /// <summary>
        /// Roaming counterpart of OnHomeSettingClicked, writing into _roamingBookingDefaults. Only
        /// Payment, CarType and Card have branches. Other types, such as PreferredDriver or
        /// Account, fall through every branch and change nothing.
        /// </summary>
        private void OnRoamingSettingClicked(SettingType type)
        {
            var serviceDetails = GlobalBookerModel.Instance.RoamingServiceDetails;
            var fleetSettings = serviceDetails?.FleetSettings?.FirstOrDefault(fs => string.CompareOrdinal(fs.Identifier, _roamingBookingDefaults?.FleetID) == 0);
            if (type == SettingType.Payment)
            {
                var dialogFragment = new PaymentSelectionDialogFragment(fleetSettings, DefaultPaymentMethod(false), false, fleetSettings?.BookingPaymentFacilities, method =>
                {
                    _roamingBookingDefaults.PaymentMethod = method;
                    _roamingSettingsAdapter.NotifyDataSetChanged();
                });
                dialogFragment.Show(ParentFragmentManager, "Select Payment Type");
            }
            else if (type == SettingType.CarType)
            {
                var hostConfiguration = GlobalBookerModel.Instance.HostConfigurationRoaming;
                var defaultFleet = DefaultFleet(false);
                var defaultCarType = DefaultCarType(defaultFleet, false);
                var dialogFragment = new CarTypeSelectionDialogFragment(hostConfiguration.Fleets, defaultFleet, defaultCarType, (FleetDetails fleet, CarType carType) =>
                {
                    _roamingBookingDefaults.FleetID = fleet?.Identifier?.Clone() as string;
                    _roamingBookingDefaults.CarTypeID = carType?.Identifier?.Clone() as string;
                    _roamingSettingsAdapter.NotifyDataSetChanged();
                });
                dialogFragment.Show(ParentFragmentManager, Resources.GetString(Resource.String.select_car_type));
            }
            else if (type == SettingType.Card)
            {
                var registeredCards = GlobalBookerModel.Instance?.RegisteredCards?.RoamingCards;
                var paymentGateway = serviceDetails?.DefaultPaymentGateway?.Clone() as PaymentGatewaySettings;
                // Unlike the home flow, the registered-cards screen gets isUseCase false. In both
                // flows the roaming working copy is re-cloned from the model on return.
                if (registeredCards?.Count > 0)
                    FragmentsManager.Instance.AddFragment(Activity as AndroidX.AppCompat.App.AppCompatActivity, Resource.Id.frameContainer, new RegisteredCardsFragment(isUseCase: false, paymentGateway: paymentGateway, cardRegistration: null, (RegisteredCardsFragment registeredCardsFragment) =>
                    {
                        FragmentsManager.Instance.RemoveFragment(Activity as AndroidX.AppCompat.App.AppCompatActivity, registeredCardsFragment, true, true);
                        _roamingBookingDefaults = GlobalBookerModel.Instance.RoamingBookingDefaults?.Clone() as CustomerBookingDefaults;
                        _roamingSettingsAdapter.NotifyDataSetChanged();
                    }));
                else
                    FragmentsManager.Instance.AddFragment(Activity as AndroidX.AppCompat.App.AppCompatActivity, Resource.Id.frameContainer, new AddCardFragment(paymentGateway, isHomeGateway: false, addAsDefault: false, canBeSkipped: false, callbackAction: (bool isSuccess, CreditCardRegistration registration, AddCardFragment addCardFragment) =>
                    {
                        FragmentsManager.Instance.RemoveFragment(Activity as AndroidX.AppCompat.App.AppCompatActivity, addCardFragment, true, true);
                        _roamingBookingDefaults = GlobalBookerModel.Instance.RoamingBookingDefaults?.Clone() as CustomerBookingDefaults;
                        _roamingSettingsAdapter.NotifyDataSetChanged();
                    }, checkDuplicateNameFunc: IsValidProfileName));
            }
        }
    }
}
