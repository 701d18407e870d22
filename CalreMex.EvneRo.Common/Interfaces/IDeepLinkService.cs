/*
 * Holds a read-write flag saying that notifications are scheduled to open.
 */
namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IDeepLinkService
    {
        bool IsScheduledToOpenNotifications { get; set; }
    }
}
