// Stand-in for AndroidX.LocalBroadcastManager.Content.LocalBroadcastManager (AndroidX): broadcasts
// inside the app, delivered on the main looper to the receivers whose filter has the action.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;

namespace AndroidX.LocalBroadcastManager.Content
{
    public partial class LocalBroadcastManager : Java.Lang.Object
    {
        private static LocalBroadcastManager _instance;
        private readonly Context _context;
        private readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> _receivers = new List<(BroadcastReceiver, IntentFilter)>();

        private LocalBroadcastManager(Context context)
        {
            _context = context;
        }

        public static LocalBroadcastManager GetInstance(Context context)
        {
            lock (typeof(LocalBroadcastManager)) return _instance ??= new LocalBroadcastManager(context.ApplicationContext);
        }

        public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (_receivers) _receivers.Add((receiver, filter));
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (_receivers) _receivers.RemoveAll(r => r.Receiver == receiver);
        }

        /// <summary>Queues the intent for every matching receiver; false when none matches.</summary>
        public bool SendBroadcast(Intent intent)
        {
            List<BroadcastReceiver> matching;
            // Only the action is compared. AndroidX matches the whole filter, including data, type
            // and categories, as IntentFilter.Match does.
            lock (_receivers) matching = _receivers.Where(r => r.Filter.HasAction(intent.Action)).Select(r => r.Receiver).ToList();
            foreach (var receiver in matching) Looper.MainLooper.Post(() => receiver.OnReceive(_context, intent), 0);
            return matching.Count > 0;
        }
    }
}
