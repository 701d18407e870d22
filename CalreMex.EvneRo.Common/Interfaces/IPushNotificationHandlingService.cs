namespace CalreMex.EvneRo.Common.Interfaces
{
    /// <summary>
    /// Registers the device for push notifications and opens the ones the user taps; it works
    /// from its own subscriptions once resolved.
    /// </summary>
    public interface IPushNotificationHandlingService
    {
    }
}
