/*
 * Checks where a start ends up. A signed-out start shows only the logged-out activity, and the
 * model then holds the server's Google keys and host details. The home and roaming URLs are the
 * server's base URL followed by each area's prefix. A full sign-up must leave a customer at the
 * server.
 */
using System.Linq;
using NordeRo.GlobalBooker.Models;
using Server;
using Xunit;

namespace GlobalBooker.Tests
{
    [Collection("device")]
    public class StartTests
    {
        readonly AppFixture _app;

        public StartTests(AppFixture app) => _app = app;

        [Fact]
        public void StartReachesStartupScreenWithTheServersConfiguration()
        {
            _app.SignedOut();
            // The logged-out activity is the only one on the stack.
            Assert.Equal(new[] { "LoggedOutActivity" }, Android.App.ActivityStack.Activities.Select(a => a.GetType().Name));

            var host = _app.Host;
            var model = GlobalBookerModel.Instance;
            Assert.Equal(host.Server.GoogleClientId, model.AppConfiguration.GoogleClientID);
            Assert.Equal(host.Server.GooglePrivateKey, model.AppConfiguration.GooglePrivateKey);
            // The home URL is the server's base URL followed by the home area's prefix, and the
            // roaming URL below is built the same way from the roaming prefix.
            Assert.Equal(host.Server.BaseUrl + Area.Home.Prefix, model.HostDetails.HomeURL);
            Assert.Equal(host.Server.BaseUrl + Area.Roaming.Prefix, model.HostDetails.RoamingURL);
            Assert.Equal(Area.Home.Name, model.HostDetails.HomeSystemCityName);
        }

        [Fact]
        public void SignUpReachesHome()
        {
            string email = _app.SignUp();
            // Sign-up must leave a customer record at the server under the email it used.
            Assert.NotNull(_app.Host.Server.State.CustomerByEmail(email));
        }
    }
}
