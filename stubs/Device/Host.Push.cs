// The host's part of a phone, its push service: the pushes the server sends to this phone's push
// token are handed to the app as its push service hands them on, the local broadcast "WLAPushData"
// with the message's data values as string extras.
using System.Linq;
using Android.Content;
using AndroidX.LocalBroadcastManager.Content;
using Server;

namespace Device
{
    public sealed partial class Host
    {
        int _pushesSeen;

        /// <summary>Delivers the pushes the server sent to this phone's token since the last call.</summary>
        public void DeliverPushes()
        {
            string token = Application.GetSharedPreferences("FirebaseInstanceId", FileCreationMode.Private).GetString("Token", null);
            PushNotification[] pushes;
            lock (Server.State)
            {
                pushes = Server.State.Pushes.Skip(_pushesSeen).ToArray();
                _pushesSeen += pushes.Length;
            }
            foreach (var push in pushes.Where(p => p.To == token))
            {
                var intent = new Intent("WLAPushData");
                foreach (var value in push.Data)
                    intent.PutExtra(value.Key, value.Value);
                LocalBroadcastManager.GetInstance(Application).SendBroadcast(intent);
            }
        }
    }
}
