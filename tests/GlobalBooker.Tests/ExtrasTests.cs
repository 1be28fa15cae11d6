/*
 * Drives the app's drawer screens on the fixture's device host and checks both what the screens
 * show and what the server state records. Every test shares the one AppFixture through the
 * "device" collection, so a test starts from whatever device settings the previous one left.
 * Server collections are read or changed under a lock on State when a test edits them directly or
 * searches them. Rows and Message read the screen, Sent captures the intents handed to other apps,
 * and the tracker and ride-pay helpers replay each dialog flow in the order the app opens them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Server;
using Customer = Server.Customer;
using Xunit;

namespace GlobalBooker.Tests
{
    /// <summary>The drawer's other screens: promo codes, parent tracker, ride pay, share, about, call the operator.</summary>
    [Collection("device")]
    public class ExtrasTests
    {
        /// <summary>
        /// Both are "latitude,longitude" strings; the operator test signs up at NewYork and then
        /// puts the device back at Philadelphia.
        /// </summary>
        const string Philadelphia = "39.9526,-75.1652", NewYork = "40.7505,-73.9930";

        readonly AppFixture _app;

        public ExtrasTests(AppFixture app) => _app = app;

        Device.Host Host => _app.Host;

        ServerState State => _app.Host.Server.State;

        // The app opened again from the launcher: the drawer is built with the host configuration
        // that the first sign-in fetched (Promo codes shows only once the host enables it).
        void RelaunchHome()
        {
            Host.Relaunch();
            Assert.True(Host.RunUntil(() => _app.Foreground == "HomeActivity" && _app.SignedIn), Host.Screen());
            // Pumping until idle lets the relaunched home screen finish its pending work before
            // the caller opens the drawer.
            Host.PumpUntilIdle();
        }

        // The texts of each row of a shown list.
        List<string> Rows(string list)
        {
            // Throwing with the screen dump makes a missing list fail with what was shown instead
            // of a NullReferenceException further on.
            var rows = Host.Find<RecyclerView>(list) ?? throw new InvalidOperationException(list + " is not shown.\n" + Host.Screen());
            // ChildCount counts only the laid-out rows, not the adapter's items. Each row becomes
            // its non-empty shown texts joined by " | ", so a title and an expiry line give "$2
            // off this spring | Expires on …".
            return Enumerable.Range(0, rows.ChildCount)
                .Select(i => string.Join(" | ", Device.Host.Shown(rows.GetChildAt(i)).OfType<TextView>().Select(t => t.Text).Where(t => t.Length > 0)))
                .ToList();
        }

        /// <summary>
        /// Tries lblDescription first and falls back to the dialog's "message" view; null when
        /// neither is shown.
        /// </summary>
        string Message => (Host.Find<TextView>("lblDescription") ?? Host.Find<TextView>("message"))?.Text;

        // The intents for other apps that the action sent.
        List<Intent> Sent(Action action)
        {
            // Counting first means only intents that the action adds are returned, provided
            // ExternalIntents only grows.
            int before = ActivityStack.ExternalIntents.Count;
            action();
            return ActivityStack.ExternalIntents.Skip(before).ToList();
        }

        // Parent tracker: a number typed in, saved with that PIN, the privacy notice agreed.
        void AddTrackingContact(string number, string pin)
        {
            // The taps follow the dialogs in order: chooser, manual entry, number saved, PIN typed
            // and confirmed, then the notice agreed with btnOne.
            Host.Tap("btnAdd");
            Host.Tap("btnAddManually");
            Host.Type("txtManualTrackingContact", number);
            Host.Tap("btnSave");
            Host.Type("txtValue", pin);
            Host.Tap("btnOk");
            Host.Tap("btnOne");
        }

        // Parent tracker: the added contact swiped away, the snackbar confirmed, the PIN given.
        void RemoveTrackingContact(string pin)
        {
            // Row 0 is the "Added mobile numbers" header, so row 1 is the first saved contact.
            Host.Swipe("rvParentTrackerContacts", 1);
            Host.Tap("snackbar_action");
            Host.Type("txtValue", pin);
            Host.Tap("btnOk");
        }

        // Ride pay in that taxi; with no card yet, the card is added first and the booking made with it.
        void RidePay(string taxi, string promoCode = null)
        {
            Host.Tap("m_ride_pay");
            Host.Type("txtCarNumber", taxi);
            if (promoCode != null)
                Host.Type("txtPromoCode", promoCode);
            Host.Tap("btnRetrieveMyCode");
            _app.TypeCard();
            Host.Tap("btnSave");
            Host.Tap("btnCancel");  // no default tip for the first card
        }

        // A taxi of the home fleet that is on no trip now.
        string FreeTaxi()
        {
            // A taxi counts as busy when a booking holds it, is not cancelled and completes after
            // the server's now. First throws when every home-fleet WRT taxi is busy.
            lock (State)
                return ServerData.Vehicles.First(v => v.Area == Area.Home && v.FleetID == "WRT"
                    && !State.Bookings.Any(b => b.Vehicle == v && b.CancelledUTC == null && b.CompletedUTC > Host.Server.Now)).Name;
        }

        [Fact]
        public void PromoCodesListTheServersCodesAddAVerifiedCodeAndShowThePaybackCredit()
        {
            var customer = _app.SignUpAt(Philadelphia);
            // The code goes straight into the server's customer record, under the lock, so the app
            // sees it only through the server.
            lock (State)
                customer.PromoCodes.Add(new PromoCode { Identifier = "PC-T1", Code = "SPRING2", Detail = "$2 off this spring", Amount = 2, ExpiryUTC = Host.Server.Now.AddDays(10) });
            RelaunchHome();

            Host.Tap("m_promo_codes");
            Assert.Contains(Rows("rvPromotionCodes"), r => r.StartsWith("$2 off this spring | Expires on"));

            Host.Type("txtFreeFormPromocode", "welcome5");
            Host.Tap("btnDone");
            Assert.Equal("Promo code WELCOME5 added: $5 off your next ride.", Message);
            Assert.Contains(customer.PromoCodes, p => p.Code == "WELCOME5");
            Host.Tap("button1");
            var rows = Rows("rvPromotionCodes");
            Assert.Equal(2, rows.Count(r => r.StartsWith("$5 off your next ride")));  // a current promotion and the customer's code
            // Being third from the end means exactly two rows follow the header, here the code
            // added to state and WELCOME5.
            Assert.Equal("Your promo codes", rows[rows.Count - 3]);

            Host.Item("rvPromotionCodes", 2);
            // The tapped row shows the payback credit built from the customer's ShareCode.
            Assert.Equal($"Share your code {customer.ShareCode}: you get $5.00 for each friend who joins.", Message);
        }

        [Fact]
        public void PromoCodeTheServerRefusesIsShownAndNotListed()
        {
            var customer = _app.SignUpAt(Philadelphia);
            RelaunchHome();
            Host.Tap("m_promo_codes");
            Host.Type("txtFreeFormPromocode", "NOSUCH");
            Host.Tap("btnDone");

            Assert.Equal("The promo code NOSUCH is not valid.", Message);
            Host.Tap("button1");
            // A refused code is neither stored on the server nor listed.
            Assert.Empty(customer.PromoCodes);
            // The list keeps its five rows, and the rejected text stays in the field.
            Assert.Equal(5, Rows("rvPromotionCodes").Count);
            Assert.Equal("NOSUCH", Host.Find<EditText>("txtFreeFormPromocode").Text);
        }

        [Fact]
        public void ParentTrackerAddsAContactWithAPinAndRemovesItWithThatPin()
        {
            var customer = _app.SignUpAt(Philadelphia);
            Host.Tap("m_parent_tracker");
            AddTrackingContact("2155550181", "2468");

            var contact = customer.TrackContacts.Single();
            // The ten digits typed come back stored with the +1 prefix, and the PIN is stored as a
            // number.
            Assert.Equal(("+12155550181", 2468), (contact.Mobile, contact.PIN));
            // With one contact the list is the header, the contact, and the section for adding new
            // numbers.
            Assert.Equal(new[] { "Added mobile numbers", "+12155550181", "New mobile numbers" }, Rows("rvParentTrackerContacts"));

            RemoveTrackingContact("2468");
            Assert.Empty(customer.TrackContacts);
            Assert.Equal(new[] { "New mobile numbers" }, Rows("rvParentTrackerContacts"));

            // With none saved, a number the host refuses (the rider's own) leaves no pending row.
            AddTrackingContact(customer.ContactNumber, "2468");
            // btnAction dismisses the host's refusal.
            Host.Tap("btnAction");
            Assert.Equal(new[] { "New mobile numbers" }, Rows("rvParentTrackerContacts"));
        }

        [Fact]
        public void WrongPinKeepsTheContactAndThePinTheServerTextsRemovesIt()
        {
            var customer = _app.SignUpAt(Philadelphia);
            Host.Tap("m_parent_tracker");
            AddTrackingContact("2155550182", "1357");

            RemoveTrackingContact("9999");
            // A wrong PIN opens a dialog titled "Invalid PIN" and leaves the contact on the
            // server.
            Assert.Equal("Invalid PIN", Host.Find<TextView>("lblTitle").Text);
            Assert.Single(customer.TrackContacts);
            Host.Tap("btnOne");  // send the PIN to the contact's mobile
            Assert.Equal("The PIN has been sent to +12155550182.", Message);
            Host.Tap("btnAction");
            Assert.Equal(new[] { "Added mobile numbers", "+12155550182", "New mobile numbers" }, Rows("rvParentTrackerContacts"));

            // The server's text is expected to end with the PIN, so a message ending "… 1357."
            // gives "1357".
            string pin = State.LastMessageTo("+12155550182").Text.Split(' ').Last().TrimEnd('.');
            RemoveTrackingContact(pin);
            Assert.Empty(customer.TrackContacts);
        }

        [Fact]
        public void NumberAlreadyTrackingIsNotAddedTwice()
        {
            var customer = _app.SignUpAt(Philadelphia);
            Host.Tap("m_parent_tracker");
            AddTrackingContact("2155550183", "1111");
            var added = new[] { "Added mobile numbers", "+12155550183", "New mobile numbers" };

            // Written as the host keeps it, the app drops it itself: no PIN is asked, nothing is sent.
            Host.Tap("btnAdd");
            Host.Tap("btnAddManually");
            Host.Type("txtManualTrackingContact", "+1 215 555 0183");
            Host.Tap("btnSave");
            // No txtValue field means the PIN dialog never opened, so nothing went to the server.
            Assert.Null(Host.Find("txtValue"));
            Assert.Equal(added, Rows("rvParentTrackerContacts"));

            // Written otherwise, the host refuses it and the refusal is shown.
            AddTrackingContact("215-555-0183", "1111");
            Assert.Equal("Please enter a mobile number that is not tracking you yet.", Message);
            Host.Tap("btnAction");
            Assert.Single(customer.TrackContacts);
            Assert.Equal(added, Rows("rvParentTrackerContacts"));
        }

        [Fact]
        public void RidePayBooksTheTaxiOnTheServerAndOpensItsStatus()
        {
            var customer = _app.SignUpAt(Philadelphia);
            lock (State)
                customer.PromoCodes.Add(new PromoCode { Identifier = "PC-T2", Code = "RIDE3", Detail = "$3 off", Amount = 3, ExpiryUTC = Host.Server.Now.AddDays(10) });
            string taxi = FreeTaxi();
            RidePay(taxi, "RIDE3");

            var booking = State.Bookings.SingleOrDefault(b => b.CustomerID == customer.CustomerID);
            // Passing the screen as the message shows where the ride-pay flow stopped when no
            // booking was made.
            Assert.True(booking != null, Host.Screen());
            Assert.Equal((taxi, 3, "RIDE3"), (booking.Vehicle.Name, booking.PaymentMethod, booking.PromoCode));
            // The code the driver sees comes from the server's booking, so app and server must
            // agree on it.
            Assert.Equal($"Show code {booking.RCCISecurityCode} to the driver to pay by card.", Message);
            Host.Tap("btnAction");
            Assert.True(Host.RunUntil(() => _app.Foreground == "BookingStatusActivity"), Host.Screen());
            Host.PumpUntilIdle();
            // The status screen's rows must name the new booking's Id.
            Assert.Contains(Rows("rvBookingDetails"), r => r.Contains(booking.Id));
        }

        [Fact]
        public void RidePayInATaxiTheServerRefusesShowsWhyAndOpensNothing()
        {
            var customer = _app.SignUpAt(Philadelphia);
            // No promo code is given, but RidePay still goes through card entry before the server
            // answers.
            RidePay("999");

            Assert.Equal("We could not find taxi 999.", Message);
            Host.Tap("btnAction");
            Assert.Equal("RidePayActivity", _app.Foreground);
            // With the refusal dismissed no further action button remains, and the app stays on
            // the ride-pay screen.
            Assert.Null(Host.Find("btnAction"));
            Assert.DoesNotContain(State.Bookings, b => b.CustomerID == customer.CustomerID);
        }

        [Fact]
        public void ShareSendsTheServersTextByEachChannel()
        {
            var customer = _app.SignUpAt(Philadelphia);
            Host.Tap("m_share");
            Assert.Equal($"Friends who register with your code {customer.ShareCode} get $5.00 off, and so do you.", Host.Find<TextView>("tvShareDetails").Text);
            // The facebook and twitter texts both end with this link.
            string links = Host.Server.BaseUrl + "app";

            // Single makes each tap send exactly one intent to another app.
            var email = Sent(() => Host.Tap("emailShareView")).Single();
            Assert.Equal((Intent.ActionSendto, "mailto:", "Share WelraRen"), (email.Action, email.DataString, email.GetStringExtra(Intent.ExtraSubject)));
            Assert.Equal($"Hi, I use WelraRen to book taxis in Philadelphia. Register with my code {customer.ShareCode} for $5.00 off.", email.GetStringExtra(Intent.ExtraText));

            var message = Sent(() => Host.Tap("messageShareView")).Single();
            Assert.Equal((Intent.ActionSendto, "smsto:"), (message.Action, message.DataString));
            Assert.Equal($"Ride with WelraRen! Register with my code {customer.ShareCode} for $5.00 off your first ride.", message.GetStringExtra("sms_body"));

            var facebook = Sent(() => Host.Tap("facebookShareView")).Single();
            Assert.Equal(Intent.ActionSend, facebook.Action);
            Assert.Equal($"Book a WelraRen taxi with code {customer.ShareCode}. {links}", facebook.GetStringExtra(Intent.ExtraText));

            var twitter = Sent(() => Host.Tap("twitterShareView")).Single();
            Assert.Equal(Intent.ActionSend, twitter.Action);
            Assert.Equal($"#WelraRen code {customer.ShareCode} {links}", twitter.GetStringExtra(Intent.ExtraText));
        }

        [Fact]
        public void AboutOpensTermsAndPrivacyShowsTheDisclaimerAndTheVersion()
        {
            _app.SignUpAt(Philadelphia);
            Host.Tap("m_about");
            Assert.Equal("Version 1.0", Host.Find<TextView>("tvVersion").Text);

            // The three taps share one capture, so the comparison below checks their order as well
            // as their targets.
            var opened = Sent(() =>
            {
                Host.Tap("tvTermsNConditions");
                Host.Tap("privacyPolicyIcon");
                Host.Tap("tvRateApp");
            });
            Assert.Equal(new[] { Host.Server.BaseUrl + "terms", Host.Server.BaseUrl + "privacy", "market://details?id=com.welraren.app" }, opened.Select(i => i.DataString));
            Assert.All(opened, i => Assert.Equal(Intent.ActionView, i.Action));

            Host.Tap("tvDisclaimer");
            Assert.Equal("Fares shown before a trip are estimates; the meter decides the fare.", Message);
        }

        [Fact]
        public void CallOperatorDialsTheAreasOnlyOperator()
        {
            try
            {
                _app.SignUpAt(NewYork);
                var dialled = Sent(() => Host.Tap("m_call_operator")).Single();
                Assert.Equal((Intent.ActionDial, "tel:+12125550200"), (dialled.Action, dialled.DataString));
            }
            finally
            {
                // Runs whether or not the assertions pass, leaving DEVICE_LOCATION at the
                // Philadelphia coordinates for the tests that follow on the shared device.
                Environment.SetEnvironmentVariable("DEVICE_LOCATION", Philadelphia);
            }
        }

        [Fact]
        public void CallOperatorDialsTheHomeOperator()
        {
            _app.SignUpAt(Philadelphia);
            var dialled = Sent(() => Host.Tap("m_call_operator")).Single();
            // Signed up at Philadelphia, the same menu item dials a different number than it does
            // at NewYork.
            Assert.Equal((Intent.ActionDial, "tel:+12155550100"), (dialled.Action, dialled.DataString));
        }
    }
}
