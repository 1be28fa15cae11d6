/*
 * Hosts RidePayFragment in a portrait activity that closes on the home button. Between resume and
 * destroy it keeps one split-payment completion subscription on GlobalBookerModel. Back presses go
 * first to an IBackButton fragment. At the last back stack entry the activity finishes, and it
 * opens LoggedOutActivity first when no other activity is counted. Unlike the sibling activities,
 * it does not listen to FragmentsManager's OnCallFinish.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.DrawerLayout.Widget;
using Google.Android.Material.Navigation;
using NordeRo.GlobalBooker.Fragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Activities
{
    [Activity(Label = ""
        , Theme = "@style/AppTheme"
        , ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public partial class RidePayActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.RidePayActivity);

            FragmentsManager.Instance.LoadFragment(this, Resource.Id.frameContainer, new RidePayFragment());
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    {
                        Finish();
                        break;
                    }
            }

            // The base handler still runs after Finish for the home button.
            return base.OnOptionsItemSelected(item);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Remove then add, so each resume leaves a single subscription from this activity.
            GlobalBookerModel.Instance.OnSplitPaymentBookingComplete -= InstanceOnOnSplitPaymentBookingComplete;
            GlobalBookerModel.Instance.OnSplitPaymentBookingComplete += InstanceOnOnSplitPaymentBookingComplete;
        }
        protected override void OnDestroy()
        {
            // Unsubscribing keeps the model from calling into a destroyed activity.
            GlobalBookerModel.Instance.OnSplitPaymentBookingComplete -= InstanceOnOnSplitPaymentBookingComplete;
            FragmentsManager.Instance.ClearBackStack(this);
            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            var currentfragment = SupportFragmentManager.FindFragmentById(Resource.Id.frameContainer);
            if (currentfragment is IBackButton fragment)
            {
                // A fragment handling back itself consumes the press, with its queued transactions
                // applied at once.
                fragment.OnBackButtonClick();
                SupportFragmentManager.ExecutePendingTransactions();
                return;
            }

            // At exactly one entry the activity closes; the base handler runs afterwards whatever
            // the count.
            if (FragmentsManager.Instance.BackStackCount(this) == 1)
            {
                if (FragmentsManager.Instance.ActivityCount > 1)
                {
                    // there is another activity in the stack so just close
                    Finish();
                }
                else
                {
                    StartActivity(new Intent(this, typeof(LoggedOutActivity)));
                    Finish();
                }

            }
            base.OnBackPressed();
        }

    }
}
