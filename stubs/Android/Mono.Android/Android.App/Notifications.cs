// Stand-in for Android.App.NotificationChannel, NotificationImportance and NotificationManager
// (Mono.Android): the manager keeps the channels the app creates; nothing is shown.
using System.Collections.Generic;

namespace Android.App
{
    public enum NotificationImportance
    {
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4
    }

    public sealed partial class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }

        public string Name { get; set; }

        public NotificationImportance Importance { get; set; }

        public string Description { get; set; }
    }

    public partial class NotificationManager : Java.Lang.Object
    {
        private readonly List<NotificationChannel> _channels = new List<NotificationChannel>();

        public IList<NotificationChannel> NotificationChannels => _channels.AsReadOnly();

        // Creating a channel that exists again updates its name and description, as Android does.
        public void CreateNotificationChannel(NotificationChannel channel)
        {
            _channels.RemoveAll(c => c.Id == channel.Id);
            _channels.Add(channel);
        }
    }
}
