namespace CalreMex.EvneRo.Common.Interfaces
{
    /// <summary>
    /// Returns to the home view when the data changes; it works from its own subscriptions once
    /// resolved.
    /// </summary>
    public interface IDataUpdateNotificationService
    {
    }
}
