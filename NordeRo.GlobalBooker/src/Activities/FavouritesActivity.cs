/*
 * Shows the favourites fragment in a portrait screen and follows the same lifecycle pattern as the
 * other list screens. OnCreate loads FavoritesFragment and subscribes to the manager's finish
 * event. OnResume attaches the model's split-payment completion handler. OnDestroy undoes both and
 * clears this activity's back stack entries. Back handling lets a fragment that implements
 * IBackButton act first. Otherwise it falls back to the manager's back stack and activity counts,
 * which decide between closing this screen and opening the logged-out screen before closing.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using NordeRo.GlobalBooker.Fragments;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Activities
{
    [Activity(Label = "", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public partial class FavouritesActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.FavouritesActivity);

            FragmentsManager.Instance.LoadFragment(this, Resource.Id.frameContainer, new FavoritesFragment());
            // The manager raises this for every open activity, so each one finishes only when it
            // is the target.
            FragmentsManager.Instance.OnCallFinish += InstanceOnOnCallFinish;
        }

        private void InstanceOnOnCallFinish(object sender, AppCompatActivity activity)
        {
            if (activity == this) Finish();
        }
        protected override void OnResume()
        {
            base.OnResume();
            // Re-attached on each resume and removed in OnDestroy; the handler is attached at most
            // once.
            GlobalBookerModel.Instance.OnSplitPaymentBookingComplete -= InstanceOnOnSplitPaymentBookingComplete;
            GlobalBookerModel.Instance.OnSplitPaymentBookingComplete += InstanceOnOnSplitPaymentBookingComplete;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // Up closes this screen directly even when it is the only activity, unlike a back
                // press on the last fragment.
                case Android.Resource.Id.Home:
                    Finish();
                    break;
            }

            return base.OnOptionsItemSelected(item);
        }

        protected override void OnDestroy()
        {
            GlobalBookerModel.Instance.OnSplitPaymentBookingComplete -= InstanceOnOnSplitPaymentBookingComplete;
            FragmentsManager.Instance.OnCallFinish -= InstanceOnOnCallFinish;
            // Removes the handlers before clearing the stack, so this instance is out of the
            // manager's records once it can no longer respond to a finish request.
            FragmentsManager.Instance.ClearBackStack(this);
            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            var cf = this.SupportFragmentManager.FindFragmentById(Resource.Id.frameContainer);
            if (cf is Interfaces.IBackButton)
            {
                (cf as Interfaces.IBackButton).OnBackButtonClick();

                // Runs the transactions the fragment queued at once, so the frame container is
                // already updated when the back press finishes.
                SupportFragmentManager.ExecutePendingTransactions();
            }
            else
            {
                // On the last fragment, finish; if no other activity is open, open the logged-out
                // screen first.
                if (FragmentsManager.Instance.BackStackCount(this) == 1)
                {
                    if (FragmentsManager.Instance.ActivityCount > 1)
                    {
                        Finish();
                    }
                    else
                    {
                        StartActivity(new Android.Content.Intent(this, typeof(LoggedOutActivity)));

                        Finish();
                    }
                }

                // Also runs after Finish, so a back stack deeper than one entry is popped by the
                // framework as usual.
                base.OnBackPressed();
            }
        }
    }
}
