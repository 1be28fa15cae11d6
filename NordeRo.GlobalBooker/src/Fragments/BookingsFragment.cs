/*
 * Shows the user's bookings in a RecyclerView, split into current, future and past lists, and
 * sends a tap on a booking to either a trip summary or a booking details screen. The fragment owns
 * the three lists and hands them to BookingsListAdapter once, in OnCreateView. BindBookings later
 * refills those same lists from the shared GlobalBookerModel booking history, sorts each
 * newest-first, and asks the adapter on the UI thread to refresh. Rebinding happens on resume and
 * on history change events, which are subscribed in OnResume and unsubscribed in OnPause.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Adapters;
using NordeRo.GlobalBooker.CustomControl;
using NordeRo.GlobalBooker.Interfaces;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using System.Collections.Generic;
using Color = Android.Graphics.Color;

namespace NordeRo.GlobalBooker.Fragments
{
    public class BookingsFragment : Fragment, IBackButton
    {
        RelativeLayout _rootLayout;
        RecyclerView _rvBookings;
        /// <summary>
        /// These lists go to the adapter's constructor only once, so BindBookings clears and
        /// refills these same instances rather than assigning new lists.
        /// </summary>
        readonly List<Booking> _currentBookings = new List<Booking>();
        readonly List<Booking> _futureBookings = new List<Booking>();
        readonly List<Booking> _pastBookings = new List<Booking>();
        Button _btnNextBookings;
        BookingsListAdapter _bookingsListAdapter;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.BookingsFragment, null);
            _rootLayout = view.FindViewById<RelativeLayout>(Resource.Id.rootLayout);
            var toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar?.SetBackgroundColor(new Color(ContextCompat.GetColor(Activity, Resource.Color.toolbarColor)));

            ((AppCompatActivity)Activity).SetSupportActionBar(toolbar);

            var actionBar = ((AppCompatActivity)Activity).SupportActionBar;
            actionBar.SetDisplayHomeAsUpEnabled(true);

            // Draws a 75 by 75 icon whose colour is parsed from a string resource;
            // Color.ParseColor throws if that string is not a valid colour.
            var bitmap = AppStyle.ImageOfHomeMenuIcon(new RectF(0, 0, 75, 75), (int)Color.ParseColor(Resources.GetString(Resource.String.menuIconColor)));
            actionBar.SetHomeAsUpIndicator(new BitmapDrawable(Resources, bitmap));

            _rvBookings = view.FindViewById<RecyclerView>(Resource.Id.rvBookings);
            _btnNextBookings = view.FindViewById<Button>(Resource.Id.btnNextBookings);

            _bookingsListAdapter = new BookingsListAdapter(_currentBookings, _futureBookings, _pastBookings, (booking) =>
            {
                // A completed booking that has no driver rating yet and allows rating opens the
                // trip summary directly; any other booking opens the details screen.
                if(booking.Status == DispatchStatus.Completed && !booking.DriverRatingSubmitted && booking.CanRateTrip)
                {
                    FragmentsManager.Instance.AddTripSummaryFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, new TripSummaryFragment(booking, (bookingDetailsFragment) =>
                    {
                        // Closing the summary removes it and rebinds with clearAll set, so the
                        // list reflects any rating change.
                        FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, bookingDetailsFragment, true, true);
                        BindBookings(true);
                    }));
                }
                else
                {
                    FragmentsManager.Instance.AddFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, new BookingDetailsFragment(booking, isNew: false, (bookingDetailsFragment, showTripRating) =>
                    {
                        FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, bookingDetailsFragment, true, true);
                        BindBookings(true);
                        // The details screen can ask for a rating on close; that summary's own
                        // close callback only removes itself and does not rebind again.
                        if(showTripRating)
                        {
                            FragmentsManager.Instance.AddTripSummaryFragment((AppCompatActivity)Activity, Resource.Id.frameContainer, new TripSummaryFragment(booking, (summaryFragment) =>
                            {
                                FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, summaryFragment, true, true);
                            }));
                        }
                    }));
                }
            });

            
            // Vertical, non-reversed list with divider lines drawn in the same orientation as the
            // layout manager.
            var layoutManager = new LinearLayoutManager(Activity, RecyclerView.Vertical, false);
            _rvBookings.SetLayoutManager(layoutManager);
            _rvBookings.SetAdapter(_bookingsListAdapter);
            _rvBookings.SetItemAnimator(new DefaultItemAnimator());
            var decoration = new DividerItemDecoration(_rvBookings.Context, layoutManager.Orientation);
            _rvBookings.AddItemDecoration(decoration);

            return view;
        }

        public override void OnResume()
        {
            // Binds before subscribing so the list is current on return, even if no change event
            // arrives.
            BindBookings();

            GlobalBookerModel.Instance.BookingHistory.BookingHistoryChanged += OnBookingHistoryChanged;
            GlobalBookerModel.Instance.BookingHistory.ActiveBookingsChanged += OnActiveBookingsChanged;
            base.OnResume();
        }

        public override void OnPause()
        {
            // Mirrors OnResume; without this the singleton history would keep a delegate to the
            // paused fragment and keep calling BindBookings on it.
            GlobalBookerModel.Instance.BookingHistory.BookingHistoryChanged -= OnBookingHistoryChanged;
            GlobalBookerModel.Instance.BookingHistory.ActiveBookingsChanged -= OnActiveBookingsChanged;
            base.OnPause();
        }

        void OnBookingHistoryChanged(object sender, EventArgs e)
        {
            BindBookings();
        }

        void OnActiveBookingsChanged(object sender, EventArgs e)
        {
            // Changes to active bookings force clearAll, while plain history changes only refresh
            // the adapter.
            BindBookings(true);
        }

        /// <summary>
        /// Rebuilds all three lists from scratch on every call, so an empty or null history source
        /// leaves that list empty rather than stale.
        /// </summary>
        public void BindBookings(bool clearAll = false)
        {
            _currentBookings.Clear();
            _futureBookings.Clear();
            _pastBookings.Clear();

            // Booking History
            if (GlobalBookerModel.Instance.BookingHistory?.CurrentBookings?.Count > 0)
            {
                _currentBookings.AddRange(GlobalBookerModel.Instance.BookingHistory.CurrentBookings);
                // Sorts descending by requested date: with a on Jan 1 and b on Jan 5, Compare(b,
                // a) is positive, so b comes first. If either date is missing the pair counts as
                // equal, so undated bookings are not placed by date.
                _currentBookings.Sort((a, b) => { return (b.RequestedDateUTC.HasValue && a.RequestedDateUTC.HasValue) ? DateTime.Compare((DateTime)b.RequestedDateUTC, (DateTime)a.RequestedDateUTC) : 0; });
            }
            if (GlobalBookerModel.Instance.BookingHistory?.FutureBookings?.Count > 0)
            {
                _futureBookings.AddRange(GlobalBookerModel.Instance.BookingHistory.FutureBookings);
                _futureBookings.Sort((a, b) => { return (b.RequestedDateUTC.HasValue && a.RequestedDateUTC.HasValue) ? DateTime.Compare((DateTime)b.RequestedDateUTC, (DateTime)a.RequestedDateUTC) : 0; });
            }
            if (GlobalBookerModel.Instance.BookingHistory?.PastBookings?.Count > 0)
            {
                _pastBookings.AddRange(GlobalBookerModel.Instance.BookingHistory.PastBookings);
                _pastBookings.Sort((a, b) => { return (b.RequestedDateUTC.HasValue && a.RequestedDateUTC.HasValue) ? DateTime.Compare((DateTime)b.RequestedDateUTC, (DateTime)a.RequestedDateUTC) : 0; });
            }

            // Activity is null once the fragment is detached; the lists are still refilled, but
            // the view refresh is skipped.
            Activity?.RunOnUiThread(() =>
            {
                if(clearAll)
                {
                    // Drops the existing row views before notifying, so every row is laid out
                    // again instead of being reused.
                    _rvBookings?.RemoveAllViewsInLayout();
                }

                // UpdateData runs before NotifyDataSetChanged, so the adapter rereads the refilled
                // lists before the RecyclerView redraws.
                _bookingsListAdapter?.UpdateData();
                _bookingsListAdapter?.NotifyDataSetChanged();
            });
        }

        public void OnBackButtonClick()
        {
            // Back press removes this fragment through the same FragmentsManager call used for the
            // child screens.
            FragmentsManager.Instance.RemoveFragment((AppCompatActivity)Activity, this, true, true);
        }
    }
}
