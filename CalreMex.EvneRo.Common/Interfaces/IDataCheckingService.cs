namespace CalreMex.EvneRo.Common.Interfaces
{
    /// <summary>
    /// Checks for new data and messages when the connection comes back; it works from its own
    /// subscriptions once resolved.
    /// </summary>
    public interface IDataCheckingService
    {
    }
}
