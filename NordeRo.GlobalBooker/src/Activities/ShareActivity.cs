/*
 * Hosts the share screen: OnCreate loads a ShareFragment into frameContainer through the shared
 * FragmentsManager and subscribes to its OnCallFinish event, which closes this activity only when
 * the event names it. While resumed, the activity also listens to the model's split-payment
 * completion event. OnDestroy drops both subscriptions and clears this activity's back stack. The
 * back key goes first to a fragment that implements IBackButton. Otherwise the last fragment on
 * the stack ends the activity, and LoggedOutActivity is started first when no other activity is
 * counted.
 */
using Android.OS;
using Android.Views;

using AndroidX.AppCompat.App;

using NordeRo.GlobalBooker.Fragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Activities
{
    [Android.App.Activity(
        Label = "",
        Theme = "@style/AppTheme",
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public partial class ShareActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ShareActivity);

            FragmentsManager.Instance.LoadFragment(this, Resource.Id.frameContainer, new ShareFragment());
            FragmentsManager.Instance.OnCallFinish += InstanceOnOnCallFinish;
        }

        private void InstanceOnOnCallFinish(object sender, AppCompatActivity activity)
        {
            // FragmentsManager is a singleton, so its event reaches every subscribed activity.
            // Only a request aimed at this instance finishes it.
            if (activity == this)
                Finish();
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

            return base.OnOptionsItemSelected(item);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Subscribed on every resume and removed in OnDestroy; any earlier subscription is
            // dropped first so only one handler is ever attached.
            GlobalBookerModel.Instance.OnSplitPaymentBookingComplete -= InstanceOnOnSplitPaymentBookingComplete;
            GlobalBookerModel.Instance.OnSplitPaymentBookingComplete += InstanceOnOnSplitPaymentBookingComplete;
        }

        protected override void OnDestroy()
        {
            GlobalBookerModel.Instance.OnSplitPaymentBookingComplete -= InstanceOnOnSplitPaymentBookingComplete;
            FragmentsManager.Instance.OnCallFinish -= InstanceOnOnCallFinish;

            // Clears the back stack that FragmentsManager keeps for this activity. This runs after
            // both unsubscribes, as the activity goes away.
            FragmentsManager.Instance.ClearBackStack(this);

            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            var fragment = SupportFragmentManager.FindFragmentById(Resource.Id.frameContainer);
            if (fragment is IBackButton frag)
            {
                frag.OnBackButtonClick();
                // Applies the fragment's pending transaction at once rather than on a later pass.
                SupportFragmentManager.ExecutePendingTransactions();
            }
            else
            {
                // With one fragment left, going back ends the activity. If ActivityCount shows
                // this is the only activity, LoggedOutActivity is started first so a screen
                // remains.
                if (FragmentsManager.Instance.BackStackCount(this) == 1)
                {
                    if (FragmentsManager.Instance.ActivityCount > 1)
                        Finish();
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
}
