using System.Linq;
using Android.Content;
using NordeRo.GlobalBooker.Managers;
using NordeRo.GlobalBooker.Models;
using Newtonsoft.Json;

namespace NordeRo.GlobalBooker.Receivers
{
    /// <summary>
    /// Receives the local broadcast "WLAPushData" (registered by HomeActivity) that carries a push
    /// message's data values under their own keys: "rd" the details as JSON, "message" the text.
    /// The push is handed to PushNotificationsManager: it is a roaming push when its booking id is
    /// known only as a booking reference, and a vehicle update when it carries the car's time.
    /// </summary>
    public class PushDataBroadcastReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            string details = intent?.GetStringExtra("rd");
            if (string.IsNullOrWhiteSpace(details))
                return;

            var push = new PushMessage
            {
                Details = JsonConvert.DeserializeObject<PushMessageDetails>(details),
                Message = intent.GetStringExtra("message")
            };

            var activeBookings = GlobalBookerModel.Instance.BookingHistory?.ActiveBookings;
            bool isRoamingPush = activeBookings?.Any(b => b.BkIdentifier == push.Details.BookingId) != true &&
                                 activeBookings?.Any(b => b.Identifier?.UserBookingReference == push.Details.BookingId) == true;
            bool isVehicleUpdate = push.Details.LocalCarTime != default;

            PushNotificationsManager.Instance.ProcessRemoteNotification(push, isRoamingPush, isVehicleUpdate);
        }
    }
}
