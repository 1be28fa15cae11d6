// Stand-in for the booking web API, part 4: the status pushes the dispatch system sends through the
// push service to the devices a customer registered (AppSession/ConfigurePushNotifications).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    internal sealed partial class BookingApi
    {
        /// <summary>Pushes every booking whose status moved on since its last push to its customer's
        /// registered devices: "rd" holds BId (the booking), Sts (DispatchStatus) and Stxt (its text).</summary>
        public void PushStatusChanges()
        {
            foreach (var booking in St.Bookings)
            {
                int status = StatusOf(booking);
                if (status == booking.PushedStatus)
                    continue;
                booking.PushedStatus = status;
                string text = StatusText(booking, status);
                var details = new JObject { ["BId"] = booking.Id, ["Sts"] = status, ["Stxt"] = text };
                foreach (var device in St.PushRegistrations.Where(r => r.CustomerID == booking.CustomerID))
                    St.Pushes.Add(new PushNotification
                    {
                        TimeUTC = Now, To = device.Context, CustomerID = booking.CustomerID,
                        Data = new Dictionary<string, string> { ["rd"] = details.ToString(Formatting.None), ["message"] = text }
                    });
            }
        }
    }
}
