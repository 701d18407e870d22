/*
 * Interaction event named Open Notifications Page, with no extra properties.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public class OpenNotificationsPage : InteractionAnalyticEvent
    {
        public OpenNotificationsPage() : base(OpenNotificationsPageEventName)
        {
        }
    }
}
