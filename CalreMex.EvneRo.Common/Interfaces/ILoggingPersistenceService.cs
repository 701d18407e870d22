namespace CalreMex.EvneRo.Common.Interfaces
{
    /// <summary>
    /// Writes logged entries to the log file; it works from its own subscriptions once
    /// resolved.
    /// </summary>
    public interface ILoggingPersistenceService
    {
    }
}
