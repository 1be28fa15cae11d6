using System.Linq;
using AndroidX.Fragment.App;
using Device;
using NordeRo.GlobalBooker.Models;
using Server;
using Xunit;

namespace GlobalBooker.Tests
{
    // The tests that start the app through the Device's host (server stand-in in process, app,
    // main looper). The model is one per process, so they run one at a time, after the others.
    [CollectionDefinition("device", DisableParallelization = true)]
    public class DeviceCollection
    {
    }

    [Collection("device")]
    public class StartTests
    {
        [Fact]
        public void StartReachesStartupScreenWithTheServersConfiguration()
        {
            using (var host = Host.Start())
            {
                bool started = host.RunUntil(() =>
                    host.Foreground?.GetType().Name == "LoggedOutActivity" &&
                    ((FragmentActivity)host.Foreground).SupportFragmentManager.FindFragmentById(Host.IdOf("frameContainer"))?.GetType().Name == "StartupFragment");
                Assert.True(started, host.Screen());
                Assert.Equal(new[] { "LoggedOutActivity" }, Android.App.ActivityStack.Activities.Select(a => a.GetType().Name));

                var model = GlobalBookerModel.Instance;
                Assert.Equal(host.Server.GoogleClientId, model.AppConfiguration.GoogleClientID);
                Assert.Equal(host.Server.GooglePrivateKey, model.AppConfiguration.GooglePrivateKey);
                Assert.Equal(host.Server.BaseUrl + Area.Home.Prefix, model.HostDetails.HomeURL);
                Assert.Equal(host.Server.BaseUrl + Area.Roaming.Prefix, model.HostDetails.RoamingURL);
                Assert.Equal(Area.Home.Name, model.HostDetails.HomeSystemCityName);
            }
        }
    }
}
