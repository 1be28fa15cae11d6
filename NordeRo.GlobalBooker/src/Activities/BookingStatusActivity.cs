/*
 * Shows a booking's status, choosing at every resume what to display from the shared
 * GlobalBookerModel state. A pending split booking comes first, then a finished booking's trip
 * summary, then the first current booking; if none is set, no fragment is loaded. The fragment
 * callbacks close the activity through DoFinish, which sets _finishedCalled under _finishLock, and
 * a later OnCallFinish request for this activity is then ignored. Events subscribed in OnCreate
 * and OnResume are removed in OnDestroy.
 */
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using NordeRo.GlobalBooker.Fragments;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;

namespace NordeRo.GlobalBooker.Activities
{
    [Activity(Label = "", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public partial class BookingStatusActivity : AppCompatActivity
    {
        /// <summary>
        /// Whether the activity has already been asked to finish.
        /// </summary>
        private bool _finishedCalled = false;
        /// <summary>
        /// Guards _finishedCalled, which DoFinish and OnBackPressed set and InstanceOnOnCallFinish
        /// reads.
        /// </summary>
        private readonly object _finishLock = new object();
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.BookingStatusActivity);

            FragmentsManager.Instance.OnCallFinish += InstanceOnOnCallFinish;
        }

        private void InstanceOnOnCallFinish(object sender, AppCompatActivity activity)
        {
            if (activity == this)
            {
                // If this activity already asked to finish through DoFinish or a back press, a
                // later finish request from FragmentsManager is dropped without logging or a
                // second Finish.
                lock (_finishLock)
                {
                    if (_finishedCalled)
                        return;
                }

                LoggingManager.Log(new System.Collections.Generic.Dictionary<string, string> { { "BookingStatusActivity", "Finish1" } });
                Finish();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            GlobalBookerModel.Instance.OnSplitPaymentBookingComplete -= InstanceOnOnSplitPaymentBookingComplete;
            GlobalBookerModel.Instance.OnSplitPaymentBookingComplete += InstanceOnOnSplitPaymentBookingComplete;
            //This is to get onto the right booking
            if (GlobalBookerModel.Instance.SplitBooking != null)
            {
                // The split booking is cloned before the shared field is cleared, so the fragment
                // and its callbacks keep their own booking. Clearing the field means the next
                // resume falls through to the other branches instead of loading it again.
                var bookingToDisplay = GlobalBookerModel.Instance.SplitBooking?.Clone() as Booking;
                GlobalBookerModel.Instance.SplitBooking = null;
                // The details fragment reports back whether a driver rating should be shown; if
                // so, a trip summary is added, and closing it finishes the activity; otherwise the
                // activity finishes at once.
                FragmentsManager.Instance.LoadFragment(this, Resource.Id.frameContainer, new BookingDetailsFragment(bookingToDisplay, true, (fragment, showDriverRating) =>
                {
                    if (showDriverRating)
                        FragmentsManager.Instance.AddTripSummaryFragment(this, Resource.Id.frameContainer, new TripSummaryFragment(bookingToDisplay, (summaryFragment) => DoFinish()));
                    else
                    {
                        DoFinish();
                    }
                }));
            }
            else if (GlobalBookerModel.Instance.FinishedBooking != null)
            {
                // FinishedBooking is cleared only when the summary callback runs, so a resume
                // before that adds the summary again.
                FragmentsManager.Instance.AddTripSummaryFragment(this, Resource.Id.frameContainer, new TripSummaryFragment(GlobalBookerModel.Instance.FinishedBooking, (summaryFragment) =>
                {
                    GlobalBookerModel.Instance.FinishedBooking = null;

                    DoFinish();
                }));
            }
            else if (GlobalBookerModel.Instance.BookingHistory?.CurrentBookings?.Count > 0)
            {
                // The count check above guarantees at least one current booking, so ElementAt(0)
                // picks the first one.
                var bookingToDisplay = GlobalBookerModel.Instance.BookingHistory?.CurrentBookings?.ElementAt(0);
                FragmentsManager.Instance.LoadFragment(this, Resource.Id.frameContainer, new BookingDetailsFragment(bookingToDisplay, true, (fragment, showDriverRating) =>
                {
                    if (showDriverRating)
                        FragmentsManager.Instance.AddTripSummaryFragment(this, Resource.Id.frameContainer, new TripSummaryFragment(bookingToDisplay, (summaryFragment) => DoFinish()));
                    else
                    {
                        DoFinish();
                    }
                }));
            }
        }

        /// <summary>
        /// The flag is set before Finish so that any OnCallFinish request arriving afterwards sees
        /// it and does nothing.
        /// </summary>
        private void DoFinish()
        {
            lock (_finishLock)
            {
                _finishedCalled = true;
            }

            Finish();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    // The toolbar Home button goes through DoFinish so it also marks the activity
                    // as finished.
                    DoFinish();
                    break;
            }

            return base.OnOptionsItemSelected(item);
        }

        protected override void OnDestroy()
        {
            GlobalBookerModel.Instance.OnSplitPaymentBookingComplete -= InstanceOnOnSplitPaymentBookingComplete;
            FragmentsManager.Instance.OnCallFinish -= InstanceOnOnCallFinish;
            FragmentsManager.Instance.ClearBackStack(this);
            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            var cf = this.SupportFragmentManager.FindFragmentById(Resource.Id.frameContainer);
            if (cf is IBackButton)
            {
                ((IBackButton)cf).OnBackButtonClick();

                SupportFragmentManager.ExecutePendingTransactions();
            }
            else
            {
                // Same back handling as the other activities, except that the finished flag is set
                // under the lock before each Finish. This stops a later OnCallFinish from
                // finishing the activity again.
                if (FragmentsManager.Instance.BackStackCount(this) == 1)
                {
                    if (FragmentsManager.Instance.ActivityCount > 1)
                    {
                        lock (_finishLock)
                        {
                            _finishedCalled = true;
                        }

                        Finish();
                    }
                    else
                    {
                        StartActivity(new Android.Content.Intent(this, typeof(LoggedOutActivity)));

                        lock(_finishLock)
                        {
                            _finishedCalled = true;
                        }

                        Finish();
                    }
                }

                base.OnBackPressed();
            }
        }
    }
}
