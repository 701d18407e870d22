/*
 * Interaction event named Send Notification, with no extra properties.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public class SendNotification : InteractionAnalyticEvent
    {
        public SendNotification() : base(SendNotificationEventName)
        {
        }
    }
}
