/*
 * Drives the app through the Device host by tapping, typing and pressing back, and checks each
 * sign-in job against both the screen and the server's state (customers, sessions and sent
 * messages). The helpers read that state under its lock and answer questions such as how many
 * sessions a customer holds or whether the app's token is one of them. AppFixture's SignUp,
 * SignedOut and LogIn put the app into a known state before each test's steps. DeviceProcess runs
 * Device.dll as a separate process, fed through standard input and output, for the test that
 * starts the app twice on one data folder.
 */
using System;
using System.Linq;
using Android.Widget;
using NordeRo.GlobalBooker.Models;
using Xunit;

namespace GlobalBooker.Tests
{
    /// <summary>The sign-in jobs: log in, register with the SMS code, forgotten password, Facebook,
    /// auto-login at start, log out, and the silent new login when the session has expired.</summary>
    [Collection("device")]
    public class SignInTests
    {
        readonly AppFixture _app;

        public SignInTests(AppFixture app) => _app = app;

        Device.Host Host => _app.Host;

        /// <summary>
        /// The process-wide model, so values read here are whatever the last sign-in step left in
        /// it.
        /// </summary>
        GlobalBookerModel Model => GlobalBookerModel.Instance;

        /// <summary>
        /// Home counts only when HomeActivity is in front and the fixture also reports a signed-in
        /// user.
        /// </summary>
        bool OnHome => _app.Foreground == "HomeActivity" && _app.SignedIn;

        /// <summary>
        /// Yields null when no TextView with that id is on screen.
        /// </summary>
        string Shown(string id) => Host.Find<TextView>(id)?.Text;

        int Sessions(string email)
        {
            // The same lock the tests take when they change a customer's password, so the session
            // map is read as one whole.
            lock (Host.Server.State)
            {
                var customer = Host.Server.State.CustomerByEmail(email);
                // Counts every session mapped to the customer's ID, whichever phone opened it.
                return Host.Server.State.Sessions.Count(s => s.Value == customer?.CustomerID);
            }
        }

        /// <summary>Whether the server knows the session token the app holds as one of that customer's.</summary>
        bool InSession(string email)
        {
            // True only when the app holds a token, the server still has that token, and the token
            // maps to this email's customer.
            lock (Host.Server.State)
                return Model.LoginSessionToken != null && Host.Server.State.Sessions.TryGetValue(Model.LoginSessionToken, out string id) &&
                       id == Host.Server.State.CustomerByEmail(email)?.CustomerID;
        }

        string FillSignUpForm(string phone)
        {
            string email = $"new.{Guid.NewGuid().ToString("N").Substring(0, 8)}@example.com";
            Host.Tap("signupButton");
            Host.Type("txtFirstName", "Nora");
            Host.Type("txtLastName", "Signer");
            Host.Type("txtEmail", email);
            Host.Type("txtContactNumber", phone);
            Host.Type("txtPassword", "secret1");
            Host.Type("txtPasswordConfirm", "secret1");
            return email;
        }

        /// <summary>
        /// Takes the last space-separated word of the latest message to that number, and null when
        /// no message was sent there.
        /// </summary>
        string SmsCode(string phone) => Host.Server.State.LastMessageTo(phone)?.Text.Split(' ').Last();

        [Fact]
        public void LogInReachesHomeWithTheFirstNameInTheDrawerAndTheCustomersData()
        {
            string email = _app.SignUp();
            // Signed out again after sign-up, so the login below opens a new session.
            _app.SignedOut();

            _app.LogIn(email, "secret1");

            Assert.True(Host.RunUntil(() => OnHome), Host.Screen());
            Assert.True(InSession(email));
            Host.Tap("home");
            // The drawer header shows the first name that the fixture's sign-up uses.
            Assert.Equal("Ann", Shown("txtMenuHeader"));
            // The loads made on signing in have their answers.
            Assert.NotNull(Model.HomeBookingDefaults?.FleetID);
            Assert.NotNull(Model.RoamingBookingDefaults?.FleetID);
            Assert.NotEmpty(Model.ServiceProviderDetail);
            Assert.NotNull(Model.HostConfigurationHome);
            Assert.NotNull(Model.FavoriteLocations);
            Assert.NotNull(Model.TrackLorlaZaContacts);
            Assert.NotNull(Model.RegisteredCards);
        }

        [Fact]
        public void RegisterTakesTheResentSmsCodeOnly()
        {
            _app.SignedOut();
            const string phone = "2155550142";
            string email = FillSignUpForm(phone);
            Host.Tap("btnSignup");
            Host.Back();   // "Sign up successful" is not cancelable: only its OK goes on to the code
            // btnAction is the OK that moves on to the code entry.
            Assert.NotNull(Host.Find("btnAction"));
            Host.Tap("btnAction");
            string firstCode = SmsCode(phone);

            Host.Back();
            Host.Tap("btnResendCode");
            Assert.Equal(2, Host.Server.State.Sms.Count(m => m.To.EndsWith(phone)));
            // Types a code that is not the latest one: the first code when the resend produced a
            // different code, otherwise "0000". The next check then expects the wrong-code
            // message.
            Host.Type("txtVerificationCode", SmsCode(phone) == firstCode ? "0000" : firstCode);
            Assert.True(Host.RunUntil(() => Shown("lblDescription") == "The verification code is incorrect."), Host.Screen());
            // Dismisses the wrong-code message so that the latest code can be typed.
            Host.Tap("btnAction");

            Host.Type("txtVerificationCode", SmsCode(phone));
            // Verifying and then signing in takes longer than other steps, so this wait allows 15
            // seconds.
            Assert.True(Host.RunUntil(() => OnHome, TimeSpan.FromSeconds(15)), Host.Screen());
            Assert.True(Host.Server.State.CustomerByEmail(email).IsVerified);
        }

        [Fact]
        public void CancellingRegistrationWithdrawsItAtTheServer()
        {
            _app.SignedOut();
            string email = FillSignUpForm("2155550143");
            Host.Tap("btnSignup");
            Host.Tap("btnAction");
            // The customer already exists at the server before any code is entered, which is why
            // cancelling has to remove it.
            Assert.NotNull(Host.Server.State.CustomerByEmail(email));

            Host.Back();
            Host.Tap("btnCancelRegistration");

            Assert.True(Host.RunUntil(() => Shown("message") == "Your registration has been cancelled."), Host.Screen());
            Assert.Null(Host.Server.State.CustomerByEmail(email));
            Assert.Null(Model.Customer);
            // Cancelling returns to the startup content behind the message.
            Assert.Equal("StartupFragment", _app.Content);
            // Closes the message dialog so the next test starts without it.
            Host.Tap("button1");
        }

        [Fact]
        public void ForgottenPasswordEmailsANewOneAndShowsTheServersMessage()
        {
            string email = _app.SignUp();
            _app.SignedOut();
            Host.Tap("loginButton");
            Host.Type("txtEmail", email);

            Host.Tap("lnkForgottenPassword");
            Host.Tap("btnConfirm");

            Assert.True(Host.RunUntil(() => Shown("message") == $"We have e-mailed a temporary password to {email}."), Host.Screen());
            // The temporary password is the word of the email that starts with "wr", with a
            // trailing full stop trimmed; a word such as "wrAB12." gives "wrAB12".
            string password = Host.Server.State.LastMessageTo(email).Text.Split(' ').First(w => w.StartsWith("wr")).TrimEnd('.');
            Host.Tap("button1");
            Host.Type("txtPassword", password);
            Host.Tap("btnLogin");
            Assert.True(Host.RunUntil(() => OnHome), Host.Screen());
        }

        [Fact]
        public void FacebookRegistersAnUnknownUserThenSignsThemIn()
        {
            string id = "fb" + Guid.NewGuid().ToString("N").Substring(0, 10), email = id + "@example.com";
            // The profile holds id, first name, last name and email, separated by semicolons; the
            // sign-up form is expected to show its email.
            Environment.SetEnvironmentVariable("FACEBOOK_PROFILE", $"{id};Fay;Book;{email}");
            try
            {
                _app.SignedOut();
                Host.Tap("rlLoginWithFacebook");
                Assert.Equal(email, Shown("txtEmail"));
                // A Facebook sign-up shows no password field.
                Assert.Null(Host.Find("txtPassword"));
                Host.Type("txtContactNumber", "2155550144");
                Host.Tap("btnSignup");
                Host.Tap("btnAction");
                Host.Type("txtVerificationCode", SmsCode("2155550144"));
                Assert.True(Host.RunUntil(() => OnHome, TimeSpan.FromSeconds(15)), Host.Screen());
                var customer = Host.Server.State.CustomerByEmail(email);
                Assert.True(customer.IsOpenAuthCustomer);
                Assert.Equal(id, customer.OAuthProviderUserID);

                Host.Tap("m_logout");
                Assert.True(Host.RunUntil(() => _app.Content == "StartupFragment", TimeSpan.FromSeconds(15)), Host.Screen());
                Host.Tap("rlLoginWithFacebook");
                // The second Facebook tap, with the same profile and a now-known customer, reaches
                // home with no form at all.
                Assert.True(Host.RunUntil(() => OnHome), Host.Screen());
                Assert.True(InSession(email));
            }
            finally
            {
                // Cleared so that the other tests in the collection see no Facebook profile.
                Environment.SetEnvironmentVariable("FACEBOOK_PROFILE", null);
            }
        }

        [Fact]
        public void StartSignsInWithTheStoredEmailAndPassword()
        {
            string email = _app.SignUp();
            // The count before relaunch, so that the check after it can require exactly one new
            // session from the stored login.
            int sessions = Sessions(email);

            Host.Relaunch();

            Assert.True(Host.RunUntil(() => OnHome), Host.Screen());
            // After auto-login, home is the only activity left on the stack.
            Assert.Equal(new[] { "HomeActivity" }, Android.App.ActivityStack.Activities.Select(a => a.GetType().Name));
            Assert.Equal(sessions + 1, Sessions(email));
            Assert.True(InSession(email));
        }

        [Fact]
        public void NextRunOnTheSameDataFolderStartsSignedInWithTheBookings()
        {
            // A data folder of its own, so both processes below share it and no other test touches
            // it.
            string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "globalbooker-run-" + Guid.NewGuid().ToString("N"));
            using (var first = new DeviceProcess(data))
            {
                first.Do("tap signupButton");
                foreach (var (id, text) in new[] { ("txtFirstName", "Ann"), ("txtLastName", "Rider"), ("txtEmail", "ann@example.com"),
                             ("txtContactNumber", "2155551234"), ("txtPassword", "secret1"), ("txtPasswordConfirm", "secret1") })
                    first.Do("type " + id + " " + text);
                // Device prints the SMS it sent as a line starting "server sent SMS"; the code is
                // that line's last word.
                string code = first.Do("tap btnSignup").Split('\n').Single(l => l.StartsWith("server sent SMS")).Split(' ').Last();
                first.Do("tap btnAction");
                first.Do("type txtVerificationCode " + code);
                first.Do("tap button1");
                first.Do("tap btnBookNow");
                Assert.Contains("your booking 100001 is confirmed", first.Do("tap btnBook"));
                first.Do("tap btnAction");
            }

            using var second = new DeviceProcess(data);
            // The restarted app opens on the booking status of the saved booking, with home below
            // it.
            Assert.Contains("activity BookingStatusActivity   (below: HomeActivity)", second.Screen);
            Assert.Contains("txtValue TextView \"#WR100001\"", second.Screen);
            // Back leaves home as the only activity.
            Assert.Contains("\nactivity HomeActivity\n", second.Do("back"));
            Assert.Contains("txtBookingTitle TextView \"#WR100001", second.Do("tap m_bookings"));
        }

        /// <summary>The Device in a process of its own, as a phone starts the app again: the data
        /// folder given, the phone at City Hall; each command returns the screen it printed.</summary>
        sealed class DeviceProcess : IDisposable
        {
            readonly System.Diagnostics.Process _process;
            /// <summary>
            /// Filled from the output event on another thread, and emptied by Read on the test
            /// thread.
            /// </summary>
            readonly System.Collections.Concurrent.BlockingCollection<string> _lines = new System.Collections.Concurrent.BlockingCollection<string>();

            public DeviceProcess(string dataFolder)
            {
                var start = new System.Diagnostics.ProcessStartInfo("dotnet", System.IO.Path.Combine(AppContext.BaseDirectory, "Device.dll"))
                {
                    RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false
                };
                start.Environment["DEVICE_DATA"] = dataFolder;
                start.Environment["DEVICE_LOCATION"] = "39.9526,-75.1652";
                _process = System.Diagnostics.Process.Start(start);
                // The handler is attached before BeginOutputReadLine so no line is missed; a null
                // Data marks the end of the output stream.
                _process.OutputDataReceived += (sender, e) => { if (e.Data != null) _lines.Add(e.Data); };
                _process.BeginOutputReadLine();
                // The first screen Device prints on start is read before any command is sent.
                Screen = Read();
            }

            public string Screen { get; private set; }

            public string Do(string command)
            {
                _process.StandardInput.WriteLine(command);
                return Screen = Read();
            }

            // What the Device printed up to the empty line that ends each screen.
            string Read()
            {
                var text = new System.Text.StringBuilder();
                // Stops at the empty line, or when no line arrives within 60 seconds; in that case
                // the text read so far is returned.
                while (_lines.TryTake(out string line, TimeSpan.FromSeconds(60)) && line.Length > 0)
                    text.AppendLine(line);
                return text.ToString();
            }

            public void Dispose()
            {
                // Closing standard input ends the command stream; the wait that follows gives up
                // after 30 seconds.
                _process.StandardInput.Close();
                _process.WaitForExit(30000);
            }
        }

        [Fact]
        public void LogOutFromTheDrawerEndsTheSession()
        {
            _app.SignUp();
            // Taken before logging out so the server's session map can be checked for it
            // afterwards.
            string token = Model.LoginSessionToken;

            Host.Tap("m_logout");

            Assert.True(Host.RunUntil(() => _app.Content == "StartupFragment"), Host.Screen());
            Assert.False(Host.Server.State.Sessions.ContainsKey(token));
            Assert.False(_app.SignedIn);
            // The activity stack may shrink after the startup content shows, so it gets a wait of
            // its own.
            Assert.True(Host.RunUntil(() => Android.App.ActivityStack.Activities.Count() == 1, TimeSpan.FromSeconds(10)), Host.Screen());
        }

        [Fact]
        public void BackOnHomeAsksThenLogsOut()
        {
            // In the home area, so that the home screen asks nothing about the pickup.
            string location = Environment.GetEnvironmentVariable("DEVICE_LOCATION");
            // The same City Hall point the separate Device processes use; the previous value,
            // which may be null, is put back at the end.
            Environment.SetEnvironmentVariable("DEVICE_LOCATION", "39.9526,-75.1652");
            try
            {
                string email = _app.SignUp();
                // Dismissed only when it is shown, because it appears on the first home screen of
                // the run only.
                if (Host.Find("button1") != null)
                    Host.Tap("button1");  // the disclaimer, on the first home screen of the run

                Host.Back();
                // Answering No to the back prompt keeps the user on home with the same session.
                Host.Tap("btnNo");
                Assert.True(OnHome);
                Assert.True(InSession(email));
                string token = Model.LoginSessionToken;

                Host.Back();
                // The second back press, answered with log out, ends the session at the server.
                Host.Tap("btnLogout");

                Assert.True(Host.RunUntil(() => _app.Content == "StartupFragment"), Host.Screen());
                Assert.False(Host.Server.State.Sessions.ContainsKey(token));
            }
            finally
            {
                Environment.SetEnvironmentVariable("DEVICE_LOCATION", location);
            }
        }

        [Fact]
        public void ExpiredSessionLogsInAgainSilentlyAndResendsTheRequest()
        {
            string email = _app.SignUp();
            string token = Model.LoginSessionToken;
            // The session goes unused past the server's timeout.
            Host.Wait(Server.ServerState.SessionTimeout + TimeSpan.FromMinutes(2));
            // The clock has moved past the server's session timeout plus two minutes; the app
            // still holds the old token because nothing has told it yet.
            Assert.Equal(token, Model.LoginSessionToken);

            Host.Tap("m_profile");
            Host.Type("txtLastName", "Renewed");
            Host.Tap("btnSaveDetails");

            // The save reaches the server even though the first request was made with the expired
            // token.
            Assert.True(Host.RunUntil(() => Host.Server.State.CustomerByEmail(email).LastName == "Renewed"), Host.Screen());
            Assert.True(InSession(email));
            // A new token shows that a new login took place in between.
            Assert.NotEqual(token, Model.LoginSessionToken);
            Assert.True(_app.SignedIn);
            // The silent login leaves the user on the profile screen.
            Assert.Equal("ProfileActivity", _app.Foreground);
        }

        // ---- the rules the jobs rest on ----

        [Fact]
        public void WrongPasswordShowsTheServersMessage()
        {
            string email = _app.SignUp();
            _app.SignedOut();
            // Counted before the attempt, so the check at the end shows that a refused login opens
            // no session.
            int sessions = Sessions(email);

            _app.LogIn(email, "wrong-one");

            Assert.True(Host.RunUntil(() => Shown("message") != null), Host.Screen());
            Assert.Equal("The email address or password is incorrect.", Shown("message"));
            // The refused login leaves the login form in place.
            Assert.Equal("LoginFragment", _app.Content);
            Assert.False(_app.SignedIn);
            Assert.Equal(sessions, Sessions(email));
            // Closes the message dialog.
            Host.Tap("button1");
        }

        [Fact]
        public void StartWithARefusedStoredPasswordShowsTheServersMessageThenTheSignedOutScreen()
        {
            string email = _app.SignUp();
            var customer = Host.Server.State.CustomerByEmail(email);
            lock (Host.Server.State)
                customer.Password = "changed1";  // changed on another phone
            try
            {
                Host.Relaunch();

                // The refusal is shown on the splash screen, before any signed-out screen appears.
                Assert.True(Host.RunUntil(() => Shown("lblDescription") == "The email address or password is incorrect."), Host.Screen());
                Assert.Equal("SplashScreenActivity", _app.Foreground);
                Host.Tap("btnAction");
                Assert.True(Host.RunUntil(() => _app.Content == "StartupFragment"), Host.Screen());
                Assert.False(_app.SignedIn);
            }
            finally
            {
                // The password goes back to "secret1" so that later tests can log in with it.
                lock (Host.Server.State)
                    customer.Password = "secret1";
            }
        }

        [Theory]
        [InlineData("")]
        [InlineData("ann.example.com")]
        public void LoginFormRefusesAnEmptyOrMalformedEmailBeforeAnyRequest(string email)
        {
            _app.SignedOut();
            // An unchanged LoginState after the attempt shows the form stopped before making any
            // request.
            var state = Model.LoginState;

            _app.LogIn(email, "secret1");

            Assert.Equal("Please enter a valid email address.", Shown("message"));
            Assert.Equal(state, Model.LoginState);
            Host.Tap("button1");
        }
    }
}
