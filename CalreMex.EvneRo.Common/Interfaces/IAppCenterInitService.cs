namespace CalreMex.EvneRo.Common.Interfaces
{
    /// <summary>
    /// Starts the telemetry client; it works from its own subscriptions once resolved.
    /// </summary>
    public interface IAppCenterInitService
    {
    }
}
