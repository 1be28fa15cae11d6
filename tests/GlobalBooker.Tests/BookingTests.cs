/*
 * Drives the app's home screen through the shared AppFixture host and checks what the server
 * stored for each booking. Every test first calls Home, which reuses the class's static customer
 * when that customer is still signed in with no current booking, and signs up a new one otherwise.
 * Tests then read the carousel through Rows, Cards and Card, and change options through Payment,
 * Choose, Destination and Search. BookNowAndConfirm, BookByCard or Confirm end the flow and return
 * the server's newest booking. The constructor records the server's booking count, and Dispose
 * cancels every still-going booking made after it, because the server is shared for the whole run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NordeRo.GlobalBooker.Models;
using Server;
using Booking = Server.Booking;
using Xunit;

namespace GlobalBooker.Tests
{
    /// <summary>The home screen's jobs: the pickup, the booking options of the carousel, estimates
    /// and quotes, booking now and later, and the prompts around them.</summary>
    [Collection("device")]
    public class BookingTests : IDisposable
    {
        /// <summary>
        /// These are "latitude,longitude" strings that Home writes into DEVICE_LOCATION to set the
        /// device's position.
        /// </summary>
        const string CityHall = "39.9526,-75.1652", Pittsburgh = "40.4406,-79.9959";
        /// <summary>
        /// Static, so it outlives the per-test instances of this class; Home compares it with the
        /// signed-in customer's e-mail to decide whether that customer can be reused.
        /// </summary>
        static string _email;
        readonly AppFixture _app;
        readonly int _bookingsBefore;

        public BookingTests(AppFixture app)
        {
            _app = app;
            // Server state is shared, so each read of Bookings here and in Confirm takes the lock
            // on State.
            lock (State) _bookingsBefore = State.Bookings.Count;
        }

        /// <summary>
        /// Cancelling only the bookings past _bookingsBefore stops this test's open bookings from
        /// holding cars in the tests that follow.
        /// </summary>
        public void Dispose() => _app.CancelBookingsAfter(_bookingsBefore);

        Device.Host Host => _app.Host;

        ServerState State => Host.Server.State;

        /// <summary>The home screen of the class's customer at the device position given, signed up
        /// once; a new customer when another test signed in someone else or left a booking open.</summary>
        void Home(string location = CityHall)
        {
            // This is set before the relaunch or sign-up. The variable is process-wide, so the
            // position stays in force for later tests until it is set again.
            Environment.SetEnvironmentVariable("DEVICE_LOCATION", location);
            var model = GlobalBookerModel.Instance;
            // When the last test left a booking in CurrentBookings, Count > 0 holds and a new
            // customer is signed up instead of the old one being reused. A null history makes the
            // lifted comparison false, which counts as having no bookings.
            bool reuse = _app.SignedIn && model.Customer?.Email == _email && !(model.BookingHistory?.CurrentBookings?.Count > 0);
            if (reuse)
                Host.Relaunch();
            else
                _email = _app.SignUp();
            Assert.True(Host.RunUntil(() => _app.Foreground == "HomeActivity" && _app.Content == "HomeFragment"), Host.Screen());
            // The prompt's first button, when it is shown, is tapped so the test starts without
            // it.
            if (Host.Find("button1") != null)
                Host.Tap("button1");
            // && binds tighter than ||, so this waits for either an address together with the
            // carousel, or the non-serviced button. The second case is what lets NonServicedArea's
            // Pittsburgh home pass.
            Assert.True(Host.RunUntil(() => Text("txtPickUpAddress").Length > 0 && Host.Find("rvCourousal") != null || Host.Find("btnNonServiced") != null), Host.Screen());
            Host.PumpUntilIdle();
        }

        string Text(string id) => Host.Find<Android.Widget.TextView>(id)?.Text ?? "";

        /// <summary>The texts shown in a view and below it, joined by spaces.</summary>
        string Texts(string id) => string.Join(" ", Device.Host.Shown(Host.Find(id)).OfType<Android.Widget.TextView>().Select(t => t.Text));

        [Fact]
        public void PickupFromTheMap()
        {
            Home();
            // Dragging the map to this position moves the pickup there.
            Host.Drag("39.9656,-75.1810");
            Assert.True(Host.RunUntil(() => Text("txtPickUpAddress").StartsWith("Philadelphia Museum of Art")), Host.Screen());
            // Fifteen seconds of host time pass before the carousel and the ETA label are read for
            // the new pickup.
            Host.Wait(TimeSpan.FromSeconds(15));
            Assert.Contains("SEDAN", Card(1));
            Assert.StartsWith("ETA", Text("lblEtaMins"));
            Host.Tap("btnBookNow");
            Assert.True(Text("lblAddressInfo").Contains("PHILADELPHIA MUSEUM OF ART"), Host.Screen());
        }

        [Fact]
        public void SearchAnAddressFavouriteAndRecentPlaces()
        {
            Home();
            Host.Tap("llPickupAddressDetails");
            Search("Reading Terminal");
            Assert.True(Host.RunUntil(() => Text("txtPickUpAddress").StartsWith("Reading Terminal Market")), Host.Screen());
            Host.Tap("llShowDestination");
            Host.Tap("rlDestinationDetails");
            Host.Tap("btnWorkFavourites");
            Search("Rittenhouse");
            Assert.True(Host.RunUntil(() => Text("txtDestinationAddress").StartsWith("Rittenhouse Square")), Host.Screen());
            // Choosing the work favourite before the search stores the place on the server under
            // the name "WORK".
            Assert.Equal("Rittenhouse Square", (string)State.CustomerByEmail(_email).Favourites.Single(f => (string)f["Name"] == "WORK")["Address"]["Place"]);
            Assert.Equal("Rittenhouse Square", (string)BookNowAndConfirm().Details["Destination"]["Address"]["Place"]);
            Assert.True(Host.RunUntil(() => _app.Foreground == "BookingStatusActivity"), Host.Screen());
            Host.Back();
            Host.Tap("btnOne");
            Host.Tap("llPickupAddressDetails");
            // Rows gives the text of each recent-location row, and FindIndex picks the row for the
            // place booked just above.
            Host.Item("rvRecentLocations", Rows("rvRecentLocations").FindIndex(r => r.StartsWith("Rittenhouse Square")));
            Assert.True(Host.RunUntil(() => Text("txtPickUpAddress").StartsWith("Rittenhouse Square")), Host.Screen());
        }

        [Fact]
        public void CarTypeAndFleet()
        {
            Home();
            Host.Item("rvCourousal", 1);
            // Choose turns the text into the picker's index, so the test does not depend on the
            // order of car types.
            Choose("npCarTypes", "Maxi taxi (7 seats)");
            Host.Tap("btnSelect");
            Assert.Contains("MAXI TAXI", Card(1));
            var booking = BookNowAndConfirm();
            // The tuple compares fleet and car type in one assertion.
            Assert.Equal(("WRT", "MAXI"), (booking.FleetID, booking.CarTypeID));
        }

        [Fact]
        public void PayByAccount()
        {
            Home();
            Payment("Account");
            Host.Tap("btnBookNow");
            // Account fields are filled by row position. Rows 0, 1 and 4 get values and the other
            // rows are left empty.
            foreach (var (row, value) in new[] { (0, "1001"), (1, "4321"), (4, "Legal") })
            {
                Host.Item("rvAccount", row);
                Host.Type("txtValue", value);
                Host.Tap("btnOk");
            }
            Host.Tap("btnSave");
            // The asserts in this file treat PaymentMethod 1 as cash, 2 as account and 3 as card.
            Assert.Equal(2, Confirm().PaymentMethod);
        }

        [Fact]
        public void PayByCard()
        {
            Home();
            Payment("Card");
            var booking = BookByCard();
            Assert.Equal(3, booking.PaymentMethod);
            // The card on the booking must be one of the customer's saved cards on the server,
            // matched by its RCCI.
            Assert.Contains(State.CustomerByEmail(_email).Cards, c => (string)c["RCCI"] == (string)booking.Details["Card"]["RCCI"]);
        }

        [Fact]
        public void PayCashAgainDropsTheTip()
        {
            Home();
            Payment("Card");
            // Choosing card payment adds a Tip card to the carousel.
            Assert.Contains(Cards(), c => c.Contains("Tip"));
            Payment("Cash");
            // Going back to cash removes that card.
            Assert.DoesNotContain(Cards(), c => c.Contains("Tip"));
            Assert.Equal(1, BookNowAndConfirm().PaymentMethod);
        }

        [Fact]
        public void Tip()
        {
            Home();
            Payment("Card");
            // Turning the type wheel alone takes the first tip of that type.
            Host.Item("rvCourousal", Cards().FindIndex(c => c.Contains("Tip")));
            // Only the tip type is changed here, not the amount.
            Choose("tipTypePicker", "Percentage");
            Host.Tap("btnSelect");
            Assert.Contains(Cards(), c => c.Contains("10%"));
            Host.Item("rvCourousal", Cards().FindIndex(c => c.Contains("Tip")));
            // The type is chosen again before tipPicker so that the picker lists percentage values
            // when 15% is looked up.
            Choose("tipTypePicker", "Percentage");
            Choose("tipPicker", "15%");
            Host.Tap("btnSelect");
            Assert.Contains(Cards(), c => c.Contains("15%"));
            // BookByCard keeps the tip that was chosen, and the server records it by name.
            Assert.Equal("15%", (string)BookByCard().Details["Tip"]["Name"]);
        }

        [Fact]
        public void Remarks()
        {
            Home();
            Host.Item("rvCourousal", Cards().FindIndex(c => c.Contains("Help the driver")));
            // The note is picked by its row text, so the order of the notes does not matter.
            Host.Item("rvNotes", Rows("rvNotes").IndexOf("Please call on arrival"));
            Assert.Contains(Cards(), c => c.Contains("Please call on arrival"));
            Assert.Equal("Please call on arrival", (string)BookNowAndConfirm().Details["Pickup"]["Remark"]["Name"]);
        }

        [Fact]
        public void PromoCode()
        {
            Home();
            Host.Item("rvCourousal", Cards().FindIndex(c => c.Contains("Promo code")));
            Host.Type("txtFreeFormPromocode", "WELCOME5");
            Host.Tap("btnDone");
            Assert.Contains(Cards(), c => c.Contains("WELCOME5"));
            var booking = BookNowAndConfirm();
            // Both the code and the amount it took off must reach the server.
            Assert.Equal(("WELCOME5", 5m), (booking.PromoCode, booking.PromoAmount));
        }

        [Fact]
        public void PreferredService()
        {
            Home();
            Payment("Card");
            Host.Item("rvCourousal", Cards().FindIndex(c => c.Contains("Preferred service")));
            // On the preferred-service prompt, btnTwo is the choice that makes the card read
            // "Using".
            Host.Tap("btnTwo");
            Assert.Contains(Cards(), c => c.Contains("Using"));
            Assert.True((bool)BookByCard().Details["IsPreferredService"]);
        }

        [Fact]
        public void EstimateAndQuote()
        {
            Home();
            Host.Item("rvCourousal", 0);
            Host.Tap("btnSelectDestination");
            Search("Philadelphia Museum of Art");
            // The estimate arrives asynchronously, so the test waits for the first card to start
            // with "$ 9".
            Assert.True(Host.RunUntil(() => Card(0).StartsWith("$ 9")), Host.Screen());
            Assert.StartsWith("Philadelphia Museum of Art", Text("txtDestinationAddress"));
            Host.Item("rvCourousal", 0);
            Assert.Contains("The quote for this trip is $9", Text("lblTitle"));
            Host.Tap("btnAcceptAndBook");
            Assert.Contains("Accepted quote $9", Texts("rvBookingDetails"));
            var booking = Confirm();
            // The server stores the price amount as the string "9".
            Assert.Equal("9", (string)booking.Details["Price"]["Amount"]);

            // The trip is charged the accepted quote, not the meter.
            for (int minutes = 0; minutes < 30 && !(booking.CompletedUTC <= Host.Server.Now); minutes++)
                Host.Wait(TimeSpan.FromMinutes(1));
            // The server's closing message is sent to the customer's e-mail and names the fare,
            // the driver and the taxi.
            Assert.Equal("Fare $9.00, driver " + booking.Vehicle.DriverName + ", taxi " + booking.Vehicle.Name + ". Thank you for riding with WelraRen.",
                State.LastMessageTo(_email)?.Text);
        }

        [Fact]
        public void HidingTheDestinationOffersItAgain()
        {
            Home();
            Destination("Philadelphia Museum of Art");
            Assert.StartsWith("Philadelphia Museum of Art", Text("txtDestinationAddress"));
            Host.Tap("hideDestinationView");
            Assert.NotNull(Host.Find("llShowDestination"));
            // Hiding the destination removes its details row and shows the row that offers it
            // again.
            Assert.Null(Host.Find("rlDestinationDetails"));
        }

        [Fact]
        public void BookNow()
        {
            Home();
            var booking = BookNowAndConfirm();
            Assert.True(Host.RunUntil(() => _app.Foreground == "BookingStatusActivity"), Host.Screen());
            Assert.Equal(State.CustomerByEmail(_email).CustomerID, booking.CustomerID);
            // A booking made now appears among the model's current bookings, matched by the
            // server's id.
            Assert.Contains(GlobalBookerModel.Instance.BookingHistory.CurrentBookings, b => b.Identifier.Identifier == booking.Id);
        }

        [Fact]
        public void BookLater()
        {
            Home();
            Host.Tap("btnBookLater");
            // Times are checked in New York local time. The IANA zone id needs IANA time-zone data
            // on the platform running the tests.
            var zone = TimeZoneInfo.FindSystemTimeZoneById("America/New_York");
            // Tomorrow is taken from the real clock, not the server's clock, and expressed as a
            // local date.
            var tomorrow = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, zone).Date.AddDays(1);
            Host.Tap("btnDateSelection");
            // The date picker takes the date as a yyyy-MM-dd string.
            Host.Pick("datePicker", tomorrow.ToString("yyyy-MM-dd"));
            Host.Tap("btnOk");
            Host.Pick("timePicker", "9:30");
            Host.Tap("btnOk");
            Assert.Equal("9:30 AM", Text("btnTimeSelection"));
            Host.Tap("btnDone");
            var booking = Confirm();
            // AddHours(9.5) gives 09:30 on that date. The server's UTC request time must convert
            // back to exactly that local time.
            Assert.Equal(tomorrow.AddHours(9.5), TimeZoneInfo.ConvertTimeFromUtc(booking.RequestedUTC.Value, zone));
            Assert.Contains(GlobalBookerModel.Instance.BookingHistory.FutureBookings, b => b.Identifier.Identifier == booking.Id);
        }

        [Fact]
        public void BookLaterOnADayAcrossADaylightSavingChangeKeepsTheShownTime()
        {
            Home();
            Host.Tap("btnBookLater");
            var zone = TimeZoneInfo.FindSystemTimeZoneById("America/New_York");
            var today = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, zone).Date;
            // The day after the next change, so that the shown time is neither skipped nor repeated.
            var day = Enumerable.Range(1, 366).Select(d => today.AddDays(d))
                .First(d => zone.IsDaylightSavingTime(d.AddHours(12)) != zone.IsDaylightSavingTime(today.AddHours(12))).AddDays(1);
            // The day chosen above is the one after the first day within a year whose noon
            // daylight-saving flag differs from today's. From a winter day, for example, the
            // changeover day is found and the next day is used. The shown time is read before the
            // date changes.
            string shown = Text("btnTimeSelection");
            Host.Tap("btnDateSelection");
            Host.Pick("datePicker", day.ToString("yyyy-MM-dd"));
            Host.Tap("btnOk");
            // Cancelling the time picker keeps the time that was already shown, so the button must
            // still read it on the new day.
            Host.Tap("btnCancel");
            Assert.Equal(shown, Text("btnTimeSelection"));
            Host.Tap("btnDone");
            var booking = Confirm();
            var local = TimeZoneInfo.ConvertTimeFromUtc(booking.RequestedUTC.Value, zone);
            // Formatting with "h:mm tt" in the invariant culture gives text like "9:30 AM", which
            // is the button's form.
            Assert.Equal((day, shown), (local.Date, local.ToString("h:mm tt", System.Globalization.CultureInfo.InvariantCulture)));
        }

        [Fact]
        public void DataFieldsOfAPlace()
        {
            Home();
            Host.Tap("llPickupAddressDetails");
            Host.Tap("btnHomeFavourites");
            Search("International Airport");
            Assert.True(Host.RunUntil(() => Text("txtPickUpAddress").StartsWith("Philadelphia International Airport")), Host.Screen());
            Host.Tap("llPickupAddressDetails");
            Host.Tap("btnHomeFavourites");
            Host.PumpUntilIdle();
            Host.Tap("btnBookNow");
            // The airport, saved as the home favourite, asks for two data fields at booking.
            Assert.Equal(2, Host.Find<AndroidX.RecyclerView.Widget.RecyclerView>("rvDataFields").GetAdapter().ItemCount);
            Host.Item("rvDataFields", 0);
            Host.Type("txtValue", "AA 123");
            Host.Tap("btnOk");
            Host.Tap("btnSave");
            var booking = BookNowAndConfirm();
            // The value typed in the first field travels in the pickup address's DataFields.
            Assert.Equal("AA 123", (string)booking.Details["Pickup"]["Address"]["DataFields"][0]["FieldContent"]);
        }

        [Fact]
        public void PromotionBannerOpensItsLink()
        {
            Home();
            Assert.StartsWith("Art on the Parkway", Text("txtPromotionAdLabel"));
            // Counting the external intents before the tap lets Skip(sent).Single() require
            // exactly one intent from the tap.
            int sent = Android.App.ActivityStack.ExternalIntents.Count;
            Host.Tap("txtPromotionAdLabel");
            Assert.Equal(Host.Server.BaseUrl + "campaigns/home", Android.App.ActivityStack.ExternalIntents.Skip(sent).Single().DataString);
        }

        [Fact]
        public void NonServicedArea()
        {
            // The finally restores City Hall even when an assert fails, since the variable
            // outlives this test.
            try
            {
                Home(Pittsburgh);
                Assert.True(Host.RunUntil(() => Host.Find("btnNonServiced") != null), Host.Screen());
                Assert.Null(Host.Find("btnBookNow"));
                Host.Tap("btnNonServiced");
                Assert.Equal("Sorry, we do not provide service in this area.", Text("lblDescription"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("DEVICE_LOCATION", CityHall);
            }
        }

        [Fact]
        public void BookAnotherTaxiOnResume()
        {
            Home();
            BookNowAndConfirm();
            Assert.True(Host.RunUntil(() => _app.Foreground == "BookingStatusActivity"), Host.Screen());
            // Going back from the status screen shows the open-booking prompt on the home screen.
            Host.Back();
            Assert.True(Host.RunUntil(() => _app.Foreground == "HomeActivity" && Host.Find("btnOne") != null), Host.Screen());
            // The prompt's description ends with the pickup address of the open booking.
            Assert.EndsWith("Philadelphia City Hall, 1400 John F Kennedy Blvd, Philadelphia PA 19107", Text("lblDescription"));
            // btnTwo returns to the open booking's status screen.
            Host.Tap("btnTwo");
            Assert.True(Host.RunUntil(() => _app.Foreground == "BookingStatusActivity"), Host.Screen());
        }

        // ---- rules the jobs rest on ---------------------------------------------------------

        [Fact]
        public void PickupInTheRoamingAreaIsBookedWithTheRoamingSystem()
        {
            Home();
            // Dragging to this position puts the pickup in the roaming area.
            Host.Drag("40.7580,-73.9855");
            Assert.True(Host.RunUntil(() => Text("txtPickUpAddress").Contains("Broadway")), Host.Screen());
            Host.PumpUntilIdle();
            Assert.Contains("SEDAN", Card(1));
            // No Promo code card is offered for a roaming pickup.
            Assert.DoesNotContain(Cards(), c => c.Contains("Promo code"));
            Destination("Grand Central");
            Assert.Contains("E 42nd St", Text("txtDestinationAddress"));
            var booking = BookNowAndConfirm();
            // The booking is flagged as roaming and goes to the roaming fleet.
            Assert.Equal((true, "NYC"), (booking.IsRoaming, booking.FleetID));
            // The destination's coordinates chosen by search are sent as the booking's destination
            // latitude.
            Assert.Equal(40.7527, (double)booking.Details["Destination"]["Address"]["GEOLocation"]["Latitude"]);
        }

        [Fact]
        public void EstimateShowsTheFareWithTollsWhenLarger()
        {
            Home();
            Host.Drag("39.8744,-75.2424");
            Assert.True(Host.RunUntil(() => Text("txtPickUpAddress").StartsWith("Philadelphia International Airport")), Host.Screen());
            Host.PumpUntilIdle();
            Destination("Chestnut Hill");
            // The expected quote is the SEDAN fare for the straight-line distance between the two
            // points, plus the toll.
            decimal withTolls = ServerData.Fare("SEDAN", new Geo(39.8744, -75.2424).KmTo(new Geo(40.076, -75.208))) + ServerData.Toll;
            // Rounding is to whole dollars with banker's rounding, so 47.5 becomes 48 and 46.5
            // becomes 46.
            string price = "$" + Math.Round(withTolls, MidpointRounding.ToEven);
            // The card shows a space after the dollar sign, so Substring(1) drops the "$" from
            // price before comparing.
            Assert.True(Host.RunUntil(() => Card(0) == "$ " + price.Substring(1) + " Quote"), Host.Screen());
            Host.Item("rvCourousal", 0);
            Assert.EndsWith("The quote for this trip is " + price, Text("lblTitle"));
        }

        [Fact]
        public void CarTypeOfAFleetRefusingThePaymentSwitchesToItsDefault()
        {
            Home();
            Host.Item("rvCourousal", 1);
            Choose("npCarTypes", "Luxury sedan");
            Host.Tap("btnSelect");
            // The luxury sedan's fleet names cash in its description; btnAction accepts the
            // switch, and the payment card then shows Account.
            Assert.Contains("LUXURY", Card(1));
            Assert.Contains("Cash", Text("lblDescription"));
            Host.Tap("btnAction");
            Assert.Contains(Cards(), c => c == "Payment Account");
        }

        /// <summary>The texts of each row of a shown list.</summary>
        List<string> Rows(string listId)
        {
            // Each adapter position is turned into the joined texts of its row's shown text views.
            var list = Host.Find<AndroidX.RecyclerView.Widget.RecyclerView>(listId);
            return Enumerable.Range(0, list.GetAdapter().ItemCount).Select(n => string.Join(" ", Device.Host.Shown(list.FindViewHolderForAdapterPosition(n)?.ItemView)
                .OfType<Android.Widget.TextView>().Select(t => t.Text))).ToList();
        }

        /// <summary>
        /// The carousel's rows are its cards, in the order the app shows them.
        /// </summary>
        List<string> Cards() => Rows("rvCourousal");

        string Card(int n) => Cards()[n];

        void Payment(string method)
        {
            // The payment card is found by its "Payment" prefix rather than by a fixed position.
            Host.Item("rvCourousal", Cards().FindIndex(c => c.StartsWith("Payment")));
            Choose("npPaymentTypes", method);
            Host.Tap("btnSelect");
        }

        /// <summary>Turns the shown number picker to the value it displays as the text.</summary>
        void Choose(string pickerId, string value) => Host.Pick(pickerId, Array.IndexOf(Host.Find<Android.Widget.NumberPicker>(pickerId).DisplayedValues, value));

        /// <summary>Picks the first search result for the text as the destination.</summary>
        void Destination(string search)
        {
            // When the destination row is hidden, it is shown before its details are tapped.
            if (Host.Find("llShowDestination") != null)
                Host.Tap("llShowDestination");
            Host.Tap("rlDestinationDetails");
            Search(search);
            // The search closes after a pick, so the test waits for the home fragment without the
            // search field.
            Assert.True(Host.RunUntil(() => _app.Content == "HomeFragment" && Host.Find("txtSearchAddress") == null), Host.Screen());
        }

        /// <summary>Types into the shown search and picks the first result.</summary>
        void Search(string text)
        {
            Host.Type("txtSearchAddress", text);
            Results();
            // The first match is picked, once Results has seen at least one.
            Host.Item("rvMatchingAddresses", 0);
        }

        /// <summary>
        /// Results waits until the list of matches has at least one row.
        /// </summary>
        void Results() => Assert.True(Host.RunUntil(() => Host.Find<AndroidX.RecyclerView.Widget.RecyclerView>("rvMatchingAddresses")?.GetAdapter()?.ItemCount > 0), Host.Screen());

        /// <summary>Books now by card, adding one (and leaving the default tip as it is) when the customer has none.</summary>
        Booking BookByCard()
        {
            Host.Tap("btnBookNow");
            // The card form appears only when the customer has no saved card.
            if (Host.Find("txtCardNumber") != null)
            {
                _app.TypeCard();
                Host.Tap("btnSave");
                // After saving, the card's tip prompt is cancelled, leaving the default tip.
                Host.Tap("btnCancel");
            }
            return Confirm();
        }

        Booking BookNowAndConfirm()
        {
            Host.Tap("btnBookNow");
            return Confirm();
        }

        /// <summary>Books from the confirm screen and closes the "Booking created" message; returns the booking the server stored.</summary>
        Booking Confirm()
        {
            int count;
            // The count is taken before tapping Book so that exactly one new server booking can be
            // checked for.
            lock (State) count = State.Bookings.Count;
            Host.Tap("btnBook");
            // The confirmation message is awaited before it is closed.
            Assert.True(Host.RunUntil(() => Text("lblDescription").Contains("confirmed")), Host.Screen());
            Host.Tap("btnAction");
            lock (State)
            {
                Assert.Equal(count + 1, State.Bookings.Count);
                // The newest server booking is taken as the one this tap made; the assertion above
                // rules out a second one.
                return State.Bookings.Last();
            }
        }
    }
}
