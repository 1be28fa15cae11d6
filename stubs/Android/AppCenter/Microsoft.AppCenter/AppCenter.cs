// Stand-in for Microsoft.AppCenter.AppCenter (App Center SDK): nothing is sent anywhere. Start
// records the services started; the install id is a generated id kept in the app's shared
// preferences (shared_prefs/AppCenter.xml in the app's data folder), so it stays the same across
// starts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;

namespace Microsoft.AppCenter
{
    public static partial class AppCenter
    {
        private static readonly List<Type> Services = new List<Type>();

        public static void Start(string appSecret, params Type[] services)
        {
            lock (Services) Services.AddRange(services.Except(Services).ToList());
        }

        internal static bool IsStarted(Type service)
        {
            lock (Services) return Services.Contains(service);
        }

        /// <summary>The install id, null until App Center is started.</summary>
        public static Task<Guid?> GetInstallIdAsync()
        {
            lock (Services)
            {
                if (Services.Count == 0) return Task.FromResult<Guid?>(null);
            }
            var prefs = Android.App.Application.Context.GetSharedPreferences("AppCenter", FileCreationMode.Private);
            var id = prefs.GetString("InstallId", null);
            if (id == null)
            {
                id = Guid.NewGuid().ToString();
                prefs.Edit().PutString("InstallId", id).Apply();
            }
            return Task.FromResult<Guid?>(Guid.Parse(id));
        }
    }
}
