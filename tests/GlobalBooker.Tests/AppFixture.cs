// One app for the tests that run it through the Device's host: the server stand-in, the app and
// the main looper are started once per test run (the model and its web clients are process-wide),
// and each test brings the app to the screen it starts from through the app's own screens.
using System;
using System.Linq;
using AndroidX.Fragment.App;
using Device;
using NordeRo.GlobalBooker.Models;
using Xunit;

namespace GlobalBooker.Tests
{
    [CollectionDefinition("device", DisableParallelization = true)]
    public class DeviceCollection : ICollectionFixture<AppFixture>
    {
    }

    public sealed class AppFixture : IDisposable
    {
        static int _customers;

        public Host Host { get; } = Host.Start();

        public void Dispose() => Host.Dispose();

        public string Foreground => Host.Foreground?.GetType().Name;

        /// <summary>The fragment shown in the foreground activity's frameContainer.</summary>
        public string Content => (Host.Foreground as FragmentActivity)?.SupportFragmentManager
            .FindFragmentById(Host.IdOf("frameContainer"))?.GetType().Name;

        public bool SignedIn => GlobalBookerModel.Instance.LoginState == LoginState.LoggedIn;

        /// <summary>Fills the login form from the signed-out start screen and taps Log in.</summary>
        public void LogIn(string email, string password)
        {
            Host.Tap("loginButton");
            Host.Type("txtEmail", email);
            Host.Type("txtPassword", password);
            Host.Tap("btnLogin");
        }

        /// <summary>A new customer on the home screen, the phone at that position, the disclaimer accepted.</summary>
        public Server.Customer SignUpAt(string location)
        {
            Environment.SetEnvironmentVariable("DEVICE_LOCATION", location);
            var customer = Host.Server.State.CustomerByEmail(SignUp());
            if (Host.Find("button1") != null)
                Host.Tap("button1");
            return customer;
        }

        /// <summary>Types a card into the shown card form (not saved).</summary>
        public void TypeCard(string number = "4111111111111111", string profileName = "Visa")
        {
            Host.Type("txtCardNumber", number);
            Host.Type("txtCardExpiry", "12/29");
            Host.Type("txtCVV", "123");
            Host.Type("txtCardHolderName", "Ann Rider");
            Host.Type("txtCardProfileName", profileName);
        }

        /// <summary>The server cancels the bookings after the first <paramref name="before"/> that are
        /// still going, so that they hold no cars in the tests that follow (the server is one for the
        /// whole run).</summary>
        public void CancelBookingsAfter(int before)
        {
            var state = Host.Server.State;
            lock (state)
                foreach (var booking in state.Bookings.Skip(before).Where(b => b.CancelledUTC == null && !(b.CompletedUTC <= state.Clock.Now)))
                    booking.CancelledUTC = state.Clock.Now;
        }

        /// <summary>The signed-out start screen, signing out through the drawer when signed in.</summary>
        public void SignedOut()
        {
            Host.Relaunch();
            if (SignedIn)
            {
                // An open booking brings its status screen over the home screen; Back closes it.
                Assert.True(Host.RunUntil(() => Foreground == "HomeActivity" || Foreground == "BookingStatusActivity"), Host.Screen());
                Host.PumpUntilIdle();
                for (int i = 0; i < 3 && Foreground == "BookingStatusActivity"; i++)
                    Host.Back();
                Host.Tap("m_logout");
            }
            Assert.True(Host.RunUntil(() => Foreground == "LoggedOutActivity" && Content == "StartupFragment",
                TimeSpan.FromSeconds(15)), Host.Screen());
            Host.PumpUntilIdle();
        }

        /// <summary>Signs up a new customer from the start screen (form, SMS code) and returns its
        /// e-mail; the app is then on the home screen.</summary>
        public string SignUp(string password = "secret1")
        {
            SignedOut();
            int n = System.Threading.Interlocked.Increment(ref _customers);
            string email = $"rider{n}.{Guid.NewGuid().ToString("N").Substring(0, 6)}@example.com";
            string phone = "215555" + (1000 + n % 9000);
            Host.Tap("signupButton");
            Host.Type("txtFirstName", "Ann");
            Host.Type("txtLastName", "Rider");
            Host.Type("txtEmail", email);
            Host.Type("txtContactNumber", phone);
            Host.Type("txtPassword", password);
            Host.Type("txtPasswordConfirm", password);
            Host.Tap("btnSignup");
            Host.Tap("btnAction");
            string sms = Host.Server.State.LastMessageTo(phone)?.Text;
            Assert.False(string.IsNullOrEmpty(sms), Host.Screen());
            Host.Type("txtVerificationCode", sms.Split(' ').Last().TrimEnd('.'));
            Assert.True(Host.RunUntil(() => Foreground == "HomeActivity" && SignedIn, TimeSpan.FromSeconds(15)), Host.Screen());
            Host.PumpUntilIdle();
            return email;
        }
    }
}
