namespace NordeRo.GlobalBooker.RequestData
{
    /// <summary>
    /// Registers or unregisters a push target; Context is the token the pushes are addressed to.
    /// </summary>
    public class ConfigurePushNotificationsRequestData
    {
        public PushNotificationInstruction Instruction { get; set; }
        public string Context { get; set; }
        public PushTarget PushTarget { get; set; }
        public PushEnvironment PushEnvironment { get; set; }
    }

    public enum PushNotificationInstruction
    {
        Register,
        Unregister
    }

    public enum PushTarget
    {
        Android
    }

    public enum PushEnvironment
    {
        Production
    }
}
