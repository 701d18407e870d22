namespace CalreMex.EvneRo.Common.Interfaces
{
    /// <summary>
    /// Locks the user session after the inactivity timeout; it works from its own subscriptions
    /// once resolved.
    /// </summary>
    public interface ISessionTimeoutService
    {
    }
}
