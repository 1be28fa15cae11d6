// Stand-in for Microsoft.AppCenter.Analytics.Analytics (App Center SDK): events are kept in
// TrackedEvents instead of being sent, once App Center has been started with Analytics.
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics
{
    public static partial class Analytics
    {
        public static readonly List<(string Name, IDictionary<string, string> Properties)> TrackedEvents =
            new List<(string, IDictionary<string, string>)>();

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            if (!AppCenter.IsStarted(typeof(Analytics))) return;
            lock (TrackedEvents) TrackedEvents.Add((name, properties));
        }
    }
}
