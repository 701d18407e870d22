/*
 * Permission flags for creating incidents and for sending notifications by mobile app, email,
 * voice or SMS.
 */
namespace CalreMex.EvneRo.Common.Entities
{
    public class UserPermissions
    {
        public bool CanCreateIncidents { get; set; }

        public bool CanSendMobileAppNotifications { get; set; }

        public bool CanSendEmailNotifications { get; set; }

        public bool CanSendVoiceNotifications { get; set; }

        public bool CanSendSmsNotifications { get; set; }
    }
}
