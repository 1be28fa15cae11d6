using System;
using System.Linq;
using NordeRo.GlobalBooker.Models;
using Server;
using Xunit;
using Booking = Server.Booking;

namespace GlobalBooker.Tests
{
    /// <summary>A booking's life after it is made: tracking, cancel, history, trip summary and
    /// rating, split payment, push notifications and remote logging.</summary>
    [Collection("device")]
    public class BookingLifeTests
    {
        const string CityHall = "39.9526,-75.1652";
        readonly AppFixture _app;

        public BookingLifeTests(AppFixture app) => _app = app;

        Device.Host Host => _app.Host;

        ServerState State => Host.Server.State;

        string Text(string id) => Host.Find<Android.Widget.TextView>(id)?.Text ?? "";

        /// <summary>A new customer books a taxi now at City Hall through the home screen; returns the
        /// server's booking, the app on the trip summary that the booking opens.</summary>
        Booking BookNow()
        {
            Environment.SetEnvironmentVariable("DEVICE_LOCATION", CityHall);
            string email = _app.SignUp();
            Assert.True(Host.RunUntil(() => Text("txtPickUpAddress").Length > 0 && Host.Find("btnBookNow") != null), Host.Screen());
            if (Host.Find("button1") != null)
                Host.Tap("button1");
            Host.Tap("btnBookNow");
            Host.Tap("btnBook");
            Host.Tap("btnAction");
            Booking booking;
            lock (State)
                booking = State.Bookings.Last();
            Assert.Equal(State.CustomerByEmail(email).CustomerID, booking.CustomerID);
            return booking;
        }

        /// <summary>Books now and opens the booking's status screen the way the app offers it:
        /// closing the summary, then "Return to active booking" on the home screen.</summary>
        Booking Track()
        {
            var booking = BookNow();
            Host.Back();
            Assert.True(Host.RunUntil(() => Host.Find("btnTwo") != null), Host.Screen());
            Host.Tap("btnTwo");
            Assert.True(Host.RunUntil(() => _app.Content == "BookingDetailsFragment"), Host.Screen());
            return booking;
        }

        /// <summary>Signs in from the start screen as a customer who already exists.</summary>
        void LogIn(string email)
        {
            _app.SignedOut();
            Host.Tap("loginButton");
            Host.Type("txtEmail", email);
            Host.Type("txtPassword", "secret1");
            Host.Tap("btnLogin");
            Assert.True(Host.RunUntil(() => _app.Foreground == "HomeActivity" && _app.SignedIn, TimeSpan.FromSeconds(15)), Host.Screen());
            Host.PumpUntilIdle();
        }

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
            var booking = BookNow();
            var customer = State.CustomerById(booking.CustomerID);
            _app.SignedOut();
            Host.Wait(TimeSpan.FromMinutes(30));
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
            Assert.Contains("Completed", Host.Screen());
            Host.Item("rvBookings", 1);
            Assert.True(Host.RunUntil(() => _app.Content == "TripSummaryFragment"), Host.Screen());
        }

        [Fact]
        public void SplitFareInvitesAFriendWhoAcceptsThroughTheLink()
        {
            string friend = _app.SignUp();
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
            OpenLink(sms.Substring(sms.IndexOf(ServerData.SplitPaymentLink)));
            Assert.True(Host.RunUntil(() => Host.Find("btnOne") != null && _app.Content == "BookingDetailsFragment", TimeSpan.FromSeconds(15)), Host.Screen());
            Host.Tap("btnOne");
            var share = booking.Splits.Single();
            Assert.Equal(1, share.RequestStatus);
            Assert.Equal(State.CustomerByEmail(friend).CustomerID, share.UserID);
        }

        /// <summary>Opens a link of the app with the app closed (its screens left), as a tap on it
        /// in a message does: the launcher activity starts with the link as its data.</summary>
        void OpenLink(string link)
        {
            foreach (var activity in Android.App.ActivityStack.Activities.Reverse())
                activity.Finish();
            Host.PumpUntilIdle();
            var intent = new Android.Content.Intent(Android.App.Application.Context, typeof(NordeRo.GlobalBooker.Activities.SplashScreenActivity))
            {
                Action = Android.Content.Intent.ActionView, Data = Android.Net.Uri.Parse(link)
            };
            Android.OS.Looper.MainLooper.Post(() => Android.App.ActivityStack.Start(intent), 0);
            Host.PumpUntilIdle();
        }
    }
}
