/*
 * Checks that local settings written through one model are read back by a model created on a copy
 * of its app-data file. The first model starts in a fresh HOME and writes a password and the
 * auto-login flag inside a realm write transaction. That appdata.realm file is then copied into a
 * second fresh HOME, and a model created there must show the same values in exactly one
 * LocalSettings object. HOME is set back to the fixture's folder afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using NordeRo.GlobalBooker.Models;
using Realms;
using Xunit;

namespace GlobalBooker.Tests
{
    [Collection("model")]
    public class LocalSettingsTests
    {
        readonly ModelFixture _app;

        public LocalSettingsTests(ModelFixture app)
        {
            _app = app;
        }

        static GlobalBookerModel CreateModel() => (GlobalBookerModel)Activator.CreateInstance(typeof(GlobalBookerModel), true);

        static string AppDataFile(string home) => Path.Combine(home, "Documents", "appdata.realm");

        [Fact]
        public void LocalSettingsAreReadBackWhenTheModelIsCreatedAgain()
        {
            try
            {
                // NewHome also sets HOME, so the model created next puts its realm files under
                // this folder.
                string firstHome = ModelFixture.NewHome();
                var first = CreateModel();
                // The private _appDataRealm field is read so that the write runs in the realm that
                // owns the model's LocalSettings. Realm only allows changes to its stored objects
                // inside a write transaction on that realm.
                var realm = (Realm)typeof(GlobalBookerModel).GetField("_appDataRealm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(first);
                // Written as a password login writes them.
                using (var transaction = realm.BeginWrite())
                {
                    first.LocalSettings.Password = "secret1";
                    first.LocalSettings.EnableAutoLogin = true;
                    transaction.Commit();
                }

                // The app starts again on the same file (copied, as the store is shared per path).
                string secondHome = ModelFixture.NewHome();
                // The copy is taken after the commit, so the file already holds the new values
                // when the second model opens it.
                File.Copy(AppDataFile(firstHome), AppDataFile(secondHome));
                var second = CreateModel();

                Assert.Equal("secret1", second.LocalSettings.Password);
                Assert.True(second.LocalSettings.EnableAutoLogin);
                // OpenAuthLogin was never set, so it must read back as false.
                Assert.False(second.LocalSettings.OpenAuthLogin);
                // Exactly one LocalSettings object means reading the settings back did not add a
                // second one.
                Assert.Single(Realm.GetInstance(new RealmConfiguration().ConfigWithPath(AppDataFile(secondHome))).All<LocalSettings>());
            }
            finally
            {
                // NewHome changes HOME for the whole process, so it is set back to the fixture's
                // folder for the other tests in the collection.
                Environment.SetEnvironmentVariable("HOME", _app.Home);
            }
        }
    }
}
