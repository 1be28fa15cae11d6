namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// A row of the notification settings list: a header or a notification that can be switched on.
    /// </summary>
    public enum NotificationSettingsType
    {
        OnApproachHeader,
        EmailOnApproach,
        MessageOnApproach,
        SoundNotificationHeader,
        BookingAccept,
        CarOnApproach
    }
}
