/*
 * Base class for user interaction events in the Interaction category, holding the event names its
 * subclasses pass to the constructor.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public abstract class InteractionAnalyticEvent : AnalyticEvent
    {
        /// <summary>
        /// Unlike the other constants here, these two are public, and they fit the trigger string
        /// that RefreshData takes.
        /// </summary>
        public const string SettingsPageTrigger = "Settings Page";
        public const string PullToRefreshPageTrigger = "Pull To Refresh";

        protected const string OpenMobileSiteEventName = "Open Mobile Site";
        protected const string OpenSupportPageEventName = "Open Support Page";
        protected const string OpenNotificationsPageEventName = "Open Notifications Page";
        protected const string CreateIncidentEventName = "Create Incident";
        protected const string SendNotificationEventName = "Send Notification";
        protected const string RefreshDataEventName = "Refresh Data";

        private const string CategoryName = "Interaction";

        protected InteractionAnalyticEvent(string name) : base(CategoryName, name)
        {
        }
    }
}
