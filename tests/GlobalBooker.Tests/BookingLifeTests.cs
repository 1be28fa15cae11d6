using System;
using System.Linq;
using Android.Widget;
using NordeRo.GlobalBooker.Models;
using Server;
using Xunit;
using Booking = Server.Booking;

namespace GlobalBooker.Tests
{
    /// <summary>A booking's life after it is made: tracking, cancel, history, trip summary and
    /// rating, split payment, push notifications and remote logging.</summary>
    [Collection("device")]
    public class BookingLifeTests : IDisposable
    {
        const string CityHall = "39.9526,-75.1652";
        readonly AppFixture _app;
        readonly int _bookingsBefore;

        public BookingLifeTests(AppFixture app)
        {
            _app = app;
            lock (State) _bookingsBefore = State.Bookings.Count;
        }

        public void Dispose() => _app.CancelBookingsAfter(_bookingsBefore);

        Device.Host Host => _app.Host;

        ServerState State => Host.Server.State;

        string Text(string id) => Host.Find<TextView>(id)?.Text ?? "";

        /// <summary>A new customer on the home screen at City Hall.</summary>
        void SignUpAtCityHall()
        {
            _app.SignUpAt(CityHall);
            Assert.True(Host.RunUntil(() => Text("txtPickUpAddress").Length > 0 && Host.Find("btnBookNow") != null), Host.Screen());
            if (Host.Find("button1") != null)
                Host.Tap("button1");
        }

        /// <summary>Books now from the home screen and returns the server's booking; the app is on the
        /// trip summary that the booking opens.</summary>
        Booking BookNow()
        {
            Host.Tap("btnBookNow");
            Host.Tap("btnBook");
            Host.Tap("btnAction");
            lock (State)
                return State.Bookings.Last();
        }

        /// <summary>Closes the summary and opens the status screen the way the app offers it:
        /// "Return to active booking" on the home screen.</summary>
        void OpenStatus()
        {
            Host.Back();
            Assert.True(Host.RunUntil(() => Host.Find("btnTwo") != null), Host.Screen());
            Host.Tap("btnTwo");
            Assert.True(Host.RunUntil(() => _app.Content == "BookingDetailsFragment"), Host.Screen());
        }

        /// <summary>A new customer's booking, on its status screen.</summary>
        Booking Track()
        {
            SignUpAtCityHall();
            var booking = BookNow();
            OpenStatus();
            return booking;
        }

        /// <summary>Lets time pass a minute at a time until done holds (at most half an hour).</summary>
        void WaitUntil(Func<bool> done)
        {
            for (int minutes = 0; minutes < 30 && !done(); minutes++)
                Host.Wait(TimeSpan.FromMinutes(1));
            Assert.True(done(), Host.Screen());
        }

        /// <summary>Signs in from the start screen as a customer who already exists.</summary>
        void LogIn(string email)
        {
            _app.SignedOut();
            _app.LogIn(email, "secret1");
            Assert.True(Host.RunUntil(() => _app.Foreground == "HomeActivity" && _app.SignedIn, TimeSpan.FromSeconds(15)), Host.Screen());
            Host.PumpUntilIdle();
        }

        /// <summary>The position of the row of the shown list whose title (txtTitle) is the text given.</summary>
        int Row(string listId, string title)
        {
            var list = Host.Find<AndroidX.RecyclerView.Widget.RecyclerView>(listId);
            return Enumerable.Range(0, list.GetAdapter().ItemCount)
                .First(i => (list.FindViewHolderForAdapterPosition(i).ItemView.FindViewById(Device.Host.IdOf("txtTitle")) as TextView)?.Text == title);
        }

        /// <summary>The owner, on the status screen, asks the customer of that e-mail to share the
        /// fare, and that customer opens the link of the invitation the server sent, signed in; the
        /// app is on the invitation's prompt. Returns the booking.</summary>
        Booking InviteToSplit(string friend)
        {
            string friendPhone = State.CustomerByEmail(friend).ContactNumber;
            var booking = Track();
            Host.Tap("btnBookingOptions");
            Host.Tap("btnSplitFare");
            Host.Tap("btnAdd");
            Host.Tap("btnAddManually");
            Host.Type("txtManualSplitPaymentContact", friendPhone);
            Host.Tap("btnInvite");
            string sms = State.LastMessageTo(friendPhone)?.Text ?? "";
            Assert.Contains(ServerData.SplitPaymentLink, sms);

            LogIn(friend);
            Host.Open(sms.Substring(sms.IndexOf(ServerData.SplitPaymentLink)));
            Assert.True(Host.RunUntil(() => Host.Find("btnOne") != null && _app.Content == "BookingDetailsFragment", TimeSpan.FromSeconds(15)), Host.Screen());
            return booking;
        }

        // ---- the jobs ----------------------------------------------------------------------------

        [Fact]
        public void TrackShowsDispatchThenDriverVehicleAndPhoto()
        {
            var booking = Track();
            // Pending for a minute, then dispatched; the app polls every 10 s.
            Host.Wait(TimeSpan.FromSeconds(75));
            Assert.Contains("dispatched", Text("txtStatus"));
            Host.Wait(TimeSpan.FromSeconds(30));
            Assert.Equal(booking.Vehicle.DriverName, Text("lblDriverName"));
            Assert.Contains(booking.Vehicle.Description, Host.Screen());
            Assert.NotNull(Host.Find("imgDriverPhoto"));
        }

        [Fact]
        public void CancelCancelsTheBookingOnTheServer()
        {
            var booking = Track();
            Host.Tap("llCancel");
            Host.Tap("btnCancelBooking");
            Assert.NotNull(booking.CancelledUTC);
            Assert.Equal("HomeActivity", _app.Foreground);
        }

        [Fact]
        public void BookingsListShowsTheHistoryFromTheServer()
        {
            SignUpAtCityHall();
            var booking = BookNow();
            var customer = State.CustomerById(booking.CustomerID);
            _app.SignedOut();
            WaitUntil(() => Host.Server.Now >= booking.CompletedUTC);
            // A phone that holds none of the customer's bookings (as a new one): sign in there.
            var realm = Realms.Realm.GetInstance(new Realms.RealmConfiguration().ConfigWithPath(
                System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "customer" + customer.CustomerID)));
            realm.Write(() =>
            {
                foreach (var stored in realm.All<NordeRo.GlobalBooker.Models.Booking>().ToList())
                    realm.Remove(stored);
                foreach (var history in realm.All<BookingHistory>().ToList())
                    realm.Remove(history);
            });
            LogIn(customer.Email);

            Host.Tap("m_bookings");
            Assert.True(Host.RunUntil(() => _app.Foreground == "BookingsActivity" && Host.Find<AndroidX.RecyclerView.Widget.RecyclerView>("rvBookings")?.GetAdapter()?.ItemCount == 2), Host.Screen());
            Assert.Contains("#WR" + booking.Id, Host.Screen());
            Assert.Contains("Completed", Host.Screen());
            Host.Item("rvBookings", 1);
            Assert.True(Host.RunUntil(() => _app.Content == "TripSummaryFragment"), Host.Screen());

            // Rated, the trip opens its details from the list, and they stay until Back.
            Host.Pick("ratingbar", 5);
            Host.Tap("btnAction");
            Assert.Equal(5, booking.Rating);
            Host.Item("rvBookings", 1);
            Assert.Equal("BookingDetailsFragment", _app.Content);
            Assert.StartsWith("Completed", Text("txtStatus"));
            Assert.Contains("#WR" + booking.Id, Host.Screen());
            Host.Back();
            Assert.Equal("BookingsFragment", _app.Content);
        }

        [Fact]
        public void CompletedTripIsRatedAndTippedAfterTheTrip()
        {
            SignUpAtCityHall();
            Host.Item("rvCourousal", 2);
            Host.Pick("npPaymentTypes", 2);
            Host.Tap("btnSelect");
            Host.Tap("btnBookNow");
            _app.TypeCard();
            Host.Tap("btnSave");
            Host.Tap("btnSelect");
            Assert.True(Host.RunUntil(() => Host.Find("btnBook") != null), Host.Screen());
            Host.Tap("btnBook");
            Host.Tap("btnAction");
            Booking booking;
            lock (State)
                booking = State.Bookings.Last();
            Assert.Equal(3, booking.PaymentMethod);
            OpenStatus();
            // The trip completes: the status screen hands over to the trip summary.
            WaitUntil(() => Host.Find("ratingbar") != null);

            Host.Item("rvBookingDetails", Row("rvBookingDetails", "Tip"));
            Host.Pick("tipPicker", 1);
            Host.Tap("btnSelect");
            Assert.Equal(5m, (decimal)booking.Details["Tip"]["Amount"]);
            Host.Tap("btnAction");

            // Two stars ask why: the reason goes with the rating.
            Host.Pick("ratingbar", 2);
            Host.Tap("btnFeedbackOption6");
            Assert.Equal(2, booking.Rating);
            Assert.Equal("Rude driver", booking.RatingComments);
            Host.Tap("btnAction");
            Assert.True(Host.RunUntil(() => _app.Foreground == "HomeActivity"), Host.Screen());
        }

        [Fact]
        public void SplitFareInvitesAFriendWhoAcceptsThroughTheLink()
        {
            string friend = _app.SignUp();
            var booking = InviteToSplit(friend);
            Host.Tap("btnOne");
            var share = booking.Splits.Single();
            Assert.Equal(1, share.RequestStatus);
            Assert.Equal(State.CustomerByEmail(friend).CustomerID, share.UserID);

            // Back with the owner, the completed trip tells that the shared fare is paid.
            LogIn(State.CustomerById(booking.CustomerID).Email);
            WaitUntil(() => Host.Screen().Contains("Fare paid"));
        }

        [Fact]
        public void PushTokenIsRegisteredAndAStatusPushUpdatesTheBooking()
        {
            var booking = Track();
            string token = Host.Application.GetSharedPreferences("FirebaseInstanceId", Android.Content.FileCreationMode.Private).GetString("Token", null);
            lock (State)
                Assert.Contains(State.PushRegistrations, r => r.Context == token && r.CustomerID == booking.CustomerID);

            // Time passes until just before the dispatch, then in steps until the server pushes it;
            // the push handed to the phone shows it at once (the app's own poll comes every 10 s).
            Host.Wait(booking.StartUTC.AddSeconds(57) - Host.Server.Now);
            int Pushes()
            {
                lock (State)
                    return State.Pushes.Count(p => p.To == token && p.Data["rd"].Contains(booking.Id));
            }
            for (int steps = 0; steps < 400 && Pushes() == 0; steps++)
                Host.Wait(TimeSpan.FromMilliseconds(250));
            Assert.True(Host.RunUntil(() => Text("txtStatus").Contains("dispatched"), TimeSpan.FromSeconds(3)), Host.Screen());

            // The home screen, stopped and started again on the way here, handles each push once.
            var held = GlobalBookerModel.Instance.BookingHistory.ActiveBookings.Single(b => b.BkIdentifier == booking.Id);
            int updates = 0;
            held.OnStatusUpdate += (sender, updated) => updates++;
            var push = new Android.Content.Intent("WLAPushData");
            push.PutExtra("rd", Newtonsoft.Json.JsonConvert.SerializeObject(new PushMessageDetails { BookingId = booking.Id, BookingStatus = held.BookingStatus.Status }));
            AndroidX.LocalBroadcastManager.Content.LocalBroadcastManager.GetInstance(Host.Application).SendBroadcast(push);
            Host.PumpUntilIdle();
            Assert.Equal(1, updates);
        }

        [Fact]
        public void LogMessagesReachTheServersLog()
        {
            string email = _app.SignUp();
            string customerId = State.CustomerByEmail(email).CustomerID;
            lock (State)
                Assert.Contains(State.Logs, log => log.CustomerID == customerId && log.Message == "Login Success" && log.LogType == (int)LogType.Information);
        }

        // ---- the rules they rest on --------------------------------------------------------------

        [Fact]
        public void PollingMergesTheStatusIntoMemoryAndTheStoredBooking()
        {
            var booking = Track();
            Host.Wait(TimeSpan.FromSeconds(105));
            var model = GlobalBookerModel.Instance;
            var held = model.BookingHistory.ActiveBookings.Single(b => b.BkIdentifier == booking.Id);
            Assert.Equal(DispatchStatus.Accepted, held.Status);
            Assert.Equal(booking.Vehicle.Description, held.VehicleDescription);
            var realm = Realms.Realm.GetInstance(new Realms.RealmConfiguration().ConfigWithPath(
                System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "customer" + booking.CustomerID)));
            var stored = realm.All<NordeRo.GlobalBooker.Models.Booking>().Single(b => b.BkIdentifier == booking.Id);
            Assert.Equal(DispatchStatus.Accepted, stored.Status);
            var frozen = Newtonsoft.Json.JsonConvert.DeserializeObject<FrozenBooking>(stored.FrozenBooking);
            Assert.Equal(booking.Vehicle.DriverName, frozen.Driver?.DriverName);

            // Completed, it leaves the active bookings.
            WaitUntil(() => !model.BookingHistory.ActiveBookings.Any(b => b.BkIdentifier == booking.Id));
            Assert.Equal(DispatchStatus.Completed, realm.All<NordeRo.GlobalBooker.Models.Booking>().Single(b => b.BkIdentifier == booking.Id).Status);
        }

        [Fact]
        public void CancelRefusedOnBoardLeavesTheTripGoing()
        {
            var booking = Track();
            WaitUntil(() => Text("txtStatus") == "On board");
            Host.Tap("llCancel");
            Host.Tap("btnCancelBooking");
            Assert.Contains("The trip has started; it cannot be cancelled.", Host.Screen());
            Assert.Null(booking.CancelledUTC);
            Host.Tap("btnAction");
            Assert.Equal(DispatchStatus.PickedUp, GlobalBookerModel.Instance.BookingHistory.ActiveBookings.Single(b => b.BkIdentifier == booking.Id).Status);
        }

        [Fact]
        public void ASecondDriverPhotoLoadsAfterALateCancel()
        {
            var first = Track();
            Host.Wait(TimeSpan.FromSeconds(105));
            Assert.NotNull(Host.Find("imgDriverPhoto"));
            // Cancelled once the taxi is on its way: the late fee applies.
            Host.Tap("llCancel");
            Host.Tap("btnCancelBooking");
            Assert.Equal(ServerData.LateCancellationFee, first.CancellationFee);

            BookNow();
            OpenStatus();
            Host.Wait(TimeSpan.FromSeconds(105));
            Assert.NotNull(Host.Find("imgDriverPhoto"));
        }

        [Fact]
        public void SplitInvitationDeclinedIsRecordedAndNotJoined()
        {
            string friend = _app.SignUp();
            var booking = InviteToSplit(friend);
            Host.Tap("btnTwo");
            Assert.Equal(2, booking.Splits.Single().RequestStatus);
            Assert.Empty(GlobalBookerModel.Instance.BookingHistory.ActiveBookings);
            Assert.Contains("declined", State.LastMessageTo(State.CustomerById(booking.CustomerID).Mobile).Text);
        }
    }
}
