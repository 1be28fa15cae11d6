namespace NordeRo.GlobalBooker.Models
{
    /// <summary>
    /// Dispatch state of a booking as the server reports it (0 means not set); Future and Past are display states only.
    /// </summary>
    public enum DispatchStatus
    {
        NotSet,
        New,
        Creating,
        Pending,
        Dispatched,
        Accepted,
        PickedUp,
        Completed,
        Cancelling,
        Cancelled,
        NoPickup,
        AutoDiscard,
        Updating,
        Invitation,
        Future,
        Past
    }
}
