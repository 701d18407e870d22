/*
 * Holds per-user timing values and permission flags, including separate flags for sending
 * notifications by email, mobile app and SMS.
 */
namespace CalreMex.EvneRo.Common.Entities
{
	public class UserConfig
	{
		public int UserValidationInterval { get; set; }

		public int UserInactivityTimeout { get; set; }

		public bool CanCreateIncidents { get; set; }

		public bool CanSendNotifications { get; set; }

		public bool CanSendEmailNotifications { get; set; }

		public bool CanSendMobileAppNotifications { get; set; }

		public bool CanSendSmsNotifications { get; set; }
	}
}
