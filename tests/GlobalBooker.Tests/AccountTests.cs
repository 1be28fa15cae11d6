using System;
using System.Linq;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using NordeRo.GlobalBooker.Models;
using Server;
using Customer = Server.Customer;
using Xunit;

namespace GlobalBooker.Tests
{
    /// <summary>The signed-in customer's own things: profile, settings, cards, business account, favourites, contacts.</summary>
    [Collection("device")]
    public class AccountTests
    {
        /// <summary>
        /// Coordinate pairs handed to SignUpAt. The BPoint card case signs up at New York and every
        /// other test at Philadelphia.
        /// </summary>
        const string Philadelphia = "39.9526,-75.1652", NewYork = "40.7505,-73.9930";

        readonly AppFixture _app;

        public AccountTests(AppFixture app) => _app = app;

        Device.Host Host => _app.Host;

        /// <summary>
        /// The server's live state. Test customers are the server's own objects, so server-side
        /// updates show up in assertions without a reload.
        /// </summary>
        ServerState State => _app.Host.Server.State;

        // The row of a shown list that holds a text with that title.
        int Row(string list, string title)
        {
            // A null from Find means the list is off screen. The throw carries Host.Screen() so a
            // failure shows what was on screen instead.
            var rows = Host.Find<RecyclerView>(list) ?? throw new InvalidOperationException(list + " is not shown.\n" + Host.Screen());
            // Only the RecyclerView's attached children are searched. The first one holding a
            // TextView whose text starts with the title wins, and its child index is what
            // Host.Item takes.
            for (int i = 0; i < rows.ChildCount; i++)
                if (Device.Host.Shown(rows.GetChildAt(i)).OfType<TextView>().Any(t => t.Text.StartsWith(title)))
                    return i;
            throw new InvalidOperationException(list + " has no row " + title + ".\n" + Host.Screen());
        }

        /// <summary>
        /// A NumberPicker's values run from MinValue, with DisplayedValues[0] at MinValue. For
        /// example, labels ["Fixed", "Percentage"] with MinValue 0 make "Percentage" value 1.
        /// </summary>
        void Pick(string picker, string label) =>
            Host.Pick(picker, Array.IndexOf(Host.Find<NumberPicker>(picker).DisplayedValues, label) + Host.Find<NumberPicker>(picker).MinValue);

        // Settings, home or roaming list, its card row: the first card, typed in and saved; the
        // default-tip question that follows is answered with that tip, or cancelled.
        void AddFirstCard(bool roaming, string number, string profileName, string tipType = null, string tip = null)
        {
            // Opens settings and the home or roaming list, then that list's "Add credit card" row,
            // then fills in the card form.
            Host.Tap("m_settings");
            string list = roaming ? "rvRoamingSettings" : "rvHomeSettings";
            if (roaming)
                Host.Tap("roaming_settings");
            Host.Item(list, Row(list, "Add credit card"));
            _app.TypeCard(number, profileName);
            Host.Tap("btnSave");
            // Saving the first card must raise the default-tip question. If it doesn't, the screen
            // dump becomes the failure message.
            Assert.True(Host.Find("tipPicker") != null, Host.Screen());
            // A null tip answers the question with Cancel, so no tip default is set.
            if (tip == null)
                Host.Tap("btnCancel");
            else
            {
                Pick("tipTypePicker", tipType);
                Pick("tipPicker", tip);
                Host.Tap("btnSelect");
            }
            // The card form has closed, so the save went through.
            Assert.Null(Host.Find("txtCardNumber"));
        }

        /// <summary>
        /// Fills one row of the account form: the row opens a value dialog that takes the text and
        /// is confirmed with OK. In these tests row 1 is the value whose change turns the
        /// "authentication failed" refusal into "details required".
        /// </summary>
        void EnterAccountRow(int row, string value)
        {
            Host.Item("rvAccount", row);
            Host.Type("txtValue", value);
            Host.Tap("btnOk");
        }

        /// <summary>
        /// The edit must reach both the server's customer record and the app's model.
        /// </summary>
        [Fact]
        public void ProfileEditIsStoredOnTheServer()
        {
            var customer = _app.SignUpAt(Philadelphia);
            Host.Tap("m_profile");
            Host.Type("txtFirstName", "Bea");
            Host.Type("txtLastName", "Smith");
            Host.Type("txtContactNumber", "2155550199");
            Host.Tap("btnSaveDetails");

            Assert.Equal(("Bea", "Smith", "2155550199"), (customer.FirstName, customer.LastName, customer.ContactNumber));
            Assert.Equal("Smith", GlobalBookerModel.Instance.Customer.CustomerDetailsMain.LastName);
        }

        [Fact]
        public void PasswordChangeLetsTheCustomerLogInWithTheNewPassword()
        {
            var customer = _app.SignUpAt(Philadelphia);
            Host.Tap("m_profile");
            Host.Type("txtCurrentPassword", "secret1");
            Host.Type("txtPasswordNew", "newpass9");
            Host.Type("txtPasswordConfirm", "newpass9");
            Host.Tap("btnUpdatePassword");
            Assert.Equal("newpass9", customer.Password);

            // Signs out, then logs back in with the new password. Success is the home screen with
            // a signed-in customer within 15 seconds.
            _app.SignedOut();
            _app.LogIn(customer.Email, "newpass9");
            Assert.True(Host.RunUntil(() => _app.Foreground == "HomeActivity" && _app.SignedIn, TimeSpan.FromSeconds(15)), Host.Screen());
        }

        [Fact]
        public void BookingDefaultsAreStoredForHomeAndForRoamingChosenOnTheScopeBar()
        {
            var customer = _app.SignUpAt(Philadelphia);
            Host.Tap("m_settings");
            Host.Item("rvHomeSettings", Row("rvHomeSettings", "Car type"));
            Pick("npCarTypes", "Station wagon");
            Host.Tap("btnSelect");
            Host.Tap("btnSave");
            // button1 is the positive button of an Android alert dialog. It confirms the prompt
            // that follows Save.
            Host.Tap("button1");
            // Booking defaults are kept per area on the server, keyed by Area.Home.Prefix or
            // Area.Roaming.Prefix.
            Assert.Equal("WAGON", (string)customer.BookingDefaults[Area.Home.Prefix]["CarTypeID"]);
            // An edit after the save stays on the screen until it is saved too.
            Host.Item("rvHomeSettings", Row("rvHomeSettings", "Car type"));
            Pick("npCarTypes", "Maxi taxi (7 seats)");
            Host.Tap("btnSelect");
            // Picking without saving leaves the model on the saved value.
            Assert.Equal("WAGON", GlobalBookerModel.Instance.HomeBookingDefaults.CarTypeID);

            // The scope bar shows one list at a time: switching to roaming removes the home list,
            // and the reverse is checked at the end.
            Host.Tap("roaming_settings");
            Assert.Null(Host.Find("rvHomeSettings"));
            Host.Item("rvRoamingSettings", Row("rvRoamingSettings", "Car type"));
            Pick("npCarTypes", "Maxi taxi (7 seats)");
            Host.Tap("btnSelect");
            Host.Tap("btnSave");
            Host.Tap("button1");
            Assert.Equal("MAXI", (string)customer.BookingDefaults[Area.Roaming.Prefix]["CarTypeID"]);
            // Saving roaming defaults leaves the home entry as it was.
            Assert.Equal("WAGON", (string)customer.BookingDefaults[Area.Home.Prefix]["CarTypeID"]);

            Host.Tap("home_settings");
            Assert.Null(Host.Find("rvRoamingSettings"));
            Assert.NotNull(Host.Find("rvHomeSettings"));
        }

        [Fact]
        public void NotificationSettingsAreStored()
        {
            var customer = _app.SignUpAt(Philadelphia);
            Host.Tap("m_settings");
            Host.Tap("btnNotificationSettings");
            Host.Item("rvNotificationSettings", 1);  // e-mail on approach, off → on
            Host.Item("rvNotificationSettings", 2);  // SMS on approach, on → off
            Host.Tap("btnSave");

            // The toggles from rows 1 and 2 arrive at the server as these two settings.
            Assert.Equal((true, false), ((bool)customer.Settings["EmailOnApproach"], (bool)customer.Settings["SMSOnApproach"]));
            Assert.True(GlobalBookerModel.Instance.Customer.Settings.EmailOnApproach);
        }

        [Fact]
        public void DefaultTipIsAskedWhenTheFirstCardBecomesThePaymentMethod()
        {
            var customer = _app.SignUpAt(Philadelphia);
            AddFirstCard(false, "4111111111111111", "Visa", "Percentage", "15%");

            var defaults = customer.BookingDefaults[Area.Home.Prefix];
            // Choosing Percentage and 15% stores TipID "T15". Making the card the payment method
            // stores PaymentMethod 3, while the business-account test below gets 2.
            Assert.Equal(("T15", 3), ((string)defaults["TipID"], (int)defaults["PaymentMethod"]));
            // The "Tip" row is the one that now shows "15%".
            Assert.Equal(Row("rvHomeSettings", "Tip"), Row("rvHomeSettings", "15%"));
        }

        [Theory]
        [InlineData("LORRIRIA")]
        [InlineData("REALEX")]
        [InlineData("BPOINT")]
        public void CardIsRegisteredThroughTheGatewayOfItsService(string gateway)
        {
            // Only BPoint is reached from the roaming list. The home cases pick their gateway
            // through State.HomePaymentGateway.
            bool roaming = gateway == "BPOINT";
            try
            {
                State.HomePaymentGateway = roaming ? "LORRIRIA" : gateway;
                var customer = _app.SignUpAt(roaming ? NewYork : Philadelphia);
                AddFirstCard(roaming, "4111111111111111", "Travel");

                var card = customer.Cards.Single();
                Assert.Equal(gateway, (string)card["ProviderGlobalIdentifier"]);
                Assert.Contains(State.GatewayTokens, t => t.Gateway == gateway && t.Token == (string)card["RCCI"]);
                var cards = roaming ? GlobalBookerModel.Instance.RegisteredCards.RoamingCards : GlobalBookerModel.Instance.RegisteredCards.HomeCards;
                Assert.Equal("Travel", cards.Single().CardName);
                Assert.Equal(3, (int)customer.BookingDefaults[roaming ? Area.Roaming.Prefix : Area.Home.Prefix]["PaymentMethod"]);
            }
            finally
            {
                // Restores the default gateway and the Philadelphia location so that later tests
                // in the shared collection start as the others expect.
                State.HomePaymentGateway = "LORRIRIA";
                Environment.SetEnvironmentVariable("DEVICE_LOCATION", Philadelphia);
            }
        }

        [Fact]
        public void SwipingACardDeletesIt()
        {
            var customer = _app.SignUpAt(Philadelphia);
            AddFirstCard(false, "4111111111111111", "Visa");
            Host.Item("rvHomeSettings", Row("rvHomeSettings", "Registered credit card"));
            // Swiping row 0 must clear the card on the server, in the model and in the list's
            // adapter.
            Host.Swipe("rvCards", 0);

            Assert.Empty(customer.Cards);
            Assert.Empty(GlobalBookerModel.Instance.RegisteredCards.HomeCards);
            Assert.Equal(0, Host.Find<RecyclerView>("rvCards").GetAdapter().ItemCount);
        }

        [Fact]
        public void CardIsMadeTheDefaultFromItsOptions()
        {
            var customer = _app.SignUpAt(Philadelphia);
            AddFirstCard(false, "4111111111111111", "Visa");
            Host.Item("rvHomeSettings", Row("rvHomeSettings", "Registered credit card"));
            Host.Tap("btnAdd");
            _app.TypeCard("5555555555554444", "Master");
            Host.Tap("btnSave");
            Host.Tap("btnCancel");  // no default tip
            Host.Item("rvCards", Row("rvCards", "Master"));
            Host.Tap("btnSetAsDefault");

            // Both cards keep their order, and only the one chosen is default.
            Assert.Equal(new[] { ("Visa", false), ("Master", true) }, customer.Cards.Select(c => ((string)c["CardName"], (bool)c["IsDefault"])));
            Assert.True(GlobalBookerModel.Instance.RegisteredCards.HomeCards.Single(c => c.IsDefault).CardName == "Master");
        }

        [Fact]
        public void BusinessAccountIsCheckedStoredAndBooksWithItsOrderNumber()
        {
            var customer = _app.SignUpAt(Philadelphia);
            Host.Tap("m_settings");
            Host.Item("rvHomeSettings", Row("rvHomeSettings", "Account"));
            EnterAccountRow(0, "2002");
            EnterAccountRow(1, "8765");
            EnterAccountRow(2, "55");
            EnterAccountRow(3, "1111");
            EnterAccountRow(4, "Radiology");
            Host.Tap("btnSave");
            // The account form closes only when the account was accepted.
            Assert.Null(Host.Find("rvAccount"));
            // This account comes back requiring an order number, which the booking below has to
            // supply.
            Assert.Equal(("2002", "Radiology", true), ((string)customer.Account["AccountNumber"], (string)customer.Account["CostCentreName"], (bool)customer.Account["OrderNumberRequired"]));

            Host.Item("rvHomeSettings", Row("rvHomeSettings", "Payment"));
            Pick("npPaymentTypes", "Account");
            Host.Tap("btnSelect");
            Host.Tap("btnSave");
            Host.Tap("button1");
            Assert.Equal(2, (int)customer.BookingDefaults[Area.Home.Prefix]["PaymentMethod"]);

            Host.Back();
            Host.Tap("btnBookNow");
            Host.Type("txtValue", "12345");  // the account's order numbers have 6 digits: nothing is booked
            Host.Tap("btnOk");
            // No booking screen opened, so the five-digit order number was refused before booking.
            Assert.Null(Host.Find("btnBook"));
            Host.Tap("btnBookNow");
            Host.Type("txtValue", "123456");
            Host.Tap("btnOk");
            Host.Tap("btnBook");
            // The server keeps the booking details the app sent, so the account and the order
            // number entered are read from there.
            var account = State.Bookings.Single(b => b.CustomerID == customer.CustomerID).Details["Account"];
            Assert.Equal(("2002", "123456", "Radiology"), ((string)account["AccountNumber"], (string)account["OrderNumber"], (string)account["CostCentreName"]));
        }

        [Fact]
        public void FavouriteIsAddedFromTheAddressSearchRenamedAndDeleted()
        {
            var customer = _app.SignUpAt(Philadelphia);
            Host.Tap("m_favorites");
            Host.Tap("btnAdd");
            Host.Item("rvFavourite", 0);
            // Back must leave the dialog open; its OK button is still shown.
            Host.Back();   // the name dialog is not cancelable
            Assert.NotNull(Host.Find("btnOk"));
            Host.Type("txtValue", "Work");
            Host.Tap("btnOk");
            Host.Item("rvFavourite", 1);
            Host.Type("txtSearchAddress", "Museum");
            // Gives the search time to return matches before the list is read.
            Host.Wait(TimeSpan.FromSeconds(2));
            Host.Item("rvMatchingAddresses", Row("rvMatchingAddresses", "Philadelphia Museum of Art"));
            Host.Tap("btnEditSave");

            var favourite = customer.Favourites.Single();
            Assert.Equal("Work", (string)favourite["Name"]);
            // The address is the one the search returned for the picked match.
            Assert.Contains("2600 Benjamin Franklin Pkwy", favourite["Address"].ToString());
            Assert.Equal(0, Row("rvFavourites", "Work"));

            Host.Item("rvFavourites", 0);
            Host.Tap("btnEditSave");
            Host.Item("rvFavourite", 0);
            Host.Type("txtValue", "Office");
            Host.Tap("btnOk");
            Host.Tap("btnUpdate");
            Assert.Equal("Office", (string)customer.Favourites.Single()["Name"]);
            Assert.Equal(0, Row("rvFavourites", "Office"));

            // Deleting the last favourite shows the empty-list label.
            Host.Swipe("rvFavourites", 0);
            Assert.Empty(customer.Favourites);
            Assert.NotNull(Host.Find("lblNoFavorites"));
        }

        [Fact]
        public void TrackingContactIsPickedFromThePhonesContacts()
        {
            try
            {
                // DEVICE_CONTACTS lists "name:number" pairs separated by semicolons. Bob's number
                // is written with spaces and a plus sign.
                Environment.SetEnvironmentVariable("DEVICE_CONTACTS", "Bob Brown:+1 215 555 7001;Alice Adams:2155557002");
                var customer = _app.SignUpAt(Philadelphia);
                Host.Tap("m_parent_tracker");
                Host.Tap("btnAdd");
                Host.Tap("btnAddFromContacts");
                // Typing "bob" in lower case still finds "Bob Brown".
                Host.Type("txtSearchContacts", "bob");
                Host.Item("rvContacts", Row("rvContacts", "Bob Brown"));
                Host.Tap("btnDone");
                Host.Tap("btnSave");
                Host.Type("txtValue", "1234");
                Host.Tap("btnOk");
                Host.Tap("btnOne");

                // The picked contact is stored with the spaces gone: "+1 215 555 7001" becomes
                // "+12155557001".
                Assert.Equal("+12155557001", customer.TrackContacts.Single().Mobile);
                // LastMessageTo matches the address exactly or, for SMS, by trailing digits.
                // Either way, a message went to the new contact.
                Assert.NotNull(State.LastMessageTo("+12155557001"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("DEVICE_CONTACTS", null);
            }
        }

        [Fact]
        public void CardNumberFailingLuhnNeverReachesAGateway()
        {
            var customer = _app.SignUpAt(Philadelphia);
            // Tokens from earlier tests stay in the state, so only the change in the count is
            // checked.
            int tokens = State.GatewayTokens.Count;
            Host.Tap("m_settings");
            Host.Item("rvHomeSettings", Row("rvHomeSettings", "Add credit card"));
            _app.TypeCard("4111111111111112", "Visa");
            // The field keeps the first fifteen digits, and Save stays disabled for this number.
            Assert.Equal("4111 1111 1111 111", Host.Find<EditText>("txtCardNumber").Text);
            Assert.False(Host.Find("btnSave").Enabled);
            Host.Tap("btnSave");
            // Tapping the disabled Save still registers nothing with any gateway.
            Assert.Equal(tokens, State.GatewayTokens.Count);
            Assert.Empty(customer.Cards);

            // A card number typed after a shorter card's number is not cut to that card's length.
            Host.Type("txtCardNumber", "378282246310005");
            Host.Type("txtCardNumber", "4111111111111111");
            // After a 15-digit number, a 16-digit one is still taken whole and enables Save.
            Assert.Equal("4111 1111 1111 1111", Host.Find<EditText>("txtCardNumber").Text);
            Assert.True(Host.Find("btnSave").Enabled);

            // Shortened once the form is complete, the number is checked again on Save.
            Host.Type("txtCardNumber", "4111");
            Host.Tap("btnSave");
            Assert.Equal(tokens, State.GatewayTokens.Count);
            Assert.Empty(customer.Cards);
        }

        [Fact]
        public void AccountIsRefusedWithAWrongPinOrWithoutTheCostCentreItRequires()
        {
            var customer = _app.SignUpAt(Philadelphia);
            var resources = Android.App.Application.Context.Resources;
            Host.Tap("m_settings");
            Host.Item("rvHomeSettings", Row("rvHomeSettings", "Account"));
            EnterAccountRow(0, "1001");
            EnterAccountRow(1, "1111");
            Host.Tap("btnSave");
            // The refusal is shown with the app's own string resource, and btnAction dismisses it.
            Assert.Equal(resources.GetString(NordeRo.GlobalBooker.Resource.String.account_authentication_failed), Host.Find<TextView>("lblDescription")?.Text);
            Host.Tap("btnAction");

            EnterAccountRow(1, "4321");
            Host.Tap("btnSave");
            Assert.Equal(resources.GetString(NordeRo.GlobalBooker.Resource.String.account_details_required), Host.Find<TextView>("lblDescription")?.Text);
            Host.Tap("btnAction");
            Assert.NotNull(Host.Find("rvAccount"));
            // After both refusals the form is still open, and the server has stored no account.
            Assert.Null(customer.Account);
        }
    }
}
