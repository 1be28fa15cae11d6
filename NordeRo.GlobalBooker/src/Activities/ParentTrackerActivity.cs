/*
 * Shows TrackingDetailsFragment for tracking contacts, seeded from the contacts saved in
 * GlobalBookerModel, and manages the read-contacts permission around it. OnCreate reads the
 * current permission state. The first resume without permission starts a request on a background
 * task; when Android asks for a rationale, a dialog is shown on the UI thread.
 * OnRequestPermissionsResult then tells the fragment whether contacts can be read. Event
 * subscriptions on GlobalBookerModel and FragmentsManager are added in OnCreate and OnResume and
 * removed in OnDestroy.
 */
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Core.App;
using NordeRo.GlobalBooker.Fragments;
using NordeRo.GlobalBooker.Fragments.DialogFragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NordeRo.GlobalBooker.Activities
{
    [Android.App.Activity(Label = ""
        , Theme = "@style/AppTheme"
        , ScreenOrientation = ScreenOrientation.Portrait)]
    public partial class ParentTrackerActivity : AppCompatActivity
    {
        TrackingDetailsFragment _parentTrackerFragment;
        private bool _permissionGranted;
        private bool _checkPermissionGrantedOnResume;
        /// <summary>
        /// Request code that ties the permission result back to this request.
        /// </summary>
        private const int RcLastContactPermissionCheck = 1000;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.RidePayActivity);

            // Allows one automatic permission request, on the first resume after creation.
            _checkPermissionGrantedOnResume = true;
            _permissionGranted = (CheckSelfPermission(Android.Manifest.Permission.ReadContacts) == Android.Content.PM.Permission.Granted);

            List<TrackLorlaZaData> savedContacts = new List<TrackLorlaZaData>();
            // Both the container and its list are checked; if either is null, the fragment gets an
            // empty list.
            if (GlobalBookerModel.Instance.TrackLorlaZaContacts != null && GlobalBookerModel.Instance.TrackLorlaZaContacts.Contacts != null)
            {
                foreach (var c in GlobalBookerModel.Instance.TrackLorlaZaContacts?.Contacts)
                    savedContacts.Add(c?.Clone() as TrackLorlaZaData);
            }

            _parentTrackerFragment = new TrackingDetailsFragment
                (savedContacts, true, _permissionGranted, null);

            FragmentsManager.Instance.LoadFragment(this, Resource.Id.frameContainer, _parentTrackerFragment);
            // OnCallFinish is raised on the shared manager, so InstanceOnOnCallFinish compares the
            // activity it names with this one before finishing.
            FragmentsManager.Instance.OnCallFinish += InstanceOnOnCallFinish;
        }

        private void InstanceOnOnCallFinish(object sender, AppCompatActivity activity)
        {
            if (activity == this)
                Finish();
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Removing before adding keeps a single subscription from this activity however often
            // it resumes.
            GlobalBookerModel.Instance.OnSplitPaymentBookingComplete -= InstanceOnOnSplitPaymentBookingComplete;
            GlobalBookerModel.Instance.OnSplitPaymentBookingComplete += InstanceOnOnSplitPaymentBookingComplete;
            //try to get contacts, since we will check permissions on background
            if (!_permissionGranted && _checkPermissionGrantedOnResume)
            {
                // Cleared before the task starts, so later resumes never ask again, even if the
                // user refused.
                _checkPermissionGrantedOnResume = false;
                Task.Factory.StartNew(RequestContactsPermission);
            }

        }

        private void RequestContactsPermission()
        {
            // When a rationale is due, the permission is requested only from the dialog's action;
            // otherwise it is requested directly.
            if (ActivityCompat.ShouldShowRequestPermissionRationale(this, Android.Manifest.Permission.ReadContacts))
            {
                RunOnUiThread(() =>
                {
                    //dialog to explain the permission
                    var dialog = new LORRIRIAAlertDialogFragment(null,
                        Resources.GetString(Resource.String.enable_contact_permission), () =>
                        { ActivityCompat.RequestPermissions(this, new[] { Android.Manifest.Permission.ReadContacts }, RcLastContactPermissionCheck); });

                    dialog.Show(SupportFragmentManager, "Permission Contacts Dialog");
                });
            }
            else
            {
                RequestPermissions(new[] { Android.Manifest.Permission.ReadContacts }, RcLastContactPermissionCheck);
            }
        }
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            if (requestCode == RcLastContactPermissionCheck)
            {
                bool permission = false;
                // The permission counts as granted only when exactly one result came back and it
                // is Granted; an empty result array gives false. The fragment is told either way.
                if (grantResults.Length == 1 && grantResults[0] == Android.Content.PM.Permission.Granted)
                {
                    if (requestCode == RcLastContactPermissionCheck)
                        permission = true;
                }
                _parentTrackerFragment.GetContacts(permission);
            }

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    {
                        // The home button closes this activity rather than opening a drawer.
                        Finish();
                        break;
                    }
            }

            return base.OnOptionsItemSelected(item);
        }
        protected override void OnDestroy()
        {
            // Unsubscribing from both singletons stops them from calling into this activity after
            // it is destroyed.
            GlobalBookerModel.Instance.OnSplitPaymentBookingComplete -= InstanceOnOnSplitPaymentBookingComplete;
            FragmentsManager.Instance.OnCallFinish -= InstanceOnOnCallFinish;
            FragmentsManager.Instance.ClearBackStack(this);
            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            var currentfragment = SupportFragmentManager.FindFragmentById(Resource.Id.frameContainer);
            if (currentfragment is IBackButton fragment)
            {
                // A fragment handling back itself ends the press here, with its queued
                // transactions applied at once.
                fragment.OnBackButtonClick();
                SupportFragmentManager.ExecutePendingTransactions();
                return;
            }

            // With one back stack entry the activity finishes. If FragmentsManager counts no other
            // activity, it first starts LoggedOutActivity. The base handler still runs afterwards
            // in every case.
            if (FragmentsManager.Instance.BackStackCount(this) == 1)
            {
                if (FragmentsManager.Instance.ActivityCount > 1)
                {
                    // there is another activity in the stack so just close
                    Finish();
                }
                else
                {
                    StartActivity(new Android.Content.Intent(this, typeof(LoggedOutActivity)));
                    Finish();
                }

            }
            base.OnBackPressed();
        }
    }
}
