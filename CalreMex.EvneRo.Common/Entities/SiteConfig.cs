namespace CalreMex.EvneRo.Common.Entities
{
	/// <summary>
	/// Site-wide settings. The interval and timeout are plain integers, and their units are not
	/// stated here.
	/// </summary>
	public class SiteConfig
	{
		public string CodeBaseVersion { get; set; }

		public string BrandingColor { get; set; }

		public int UserValidationInterval { get; set; }

		public int UserInactivityTimeout { get; set; }

		public bool IsGdprEnabled { get; set; }

		public bool IsSsoEnabled { get; set; }

		public bool IsMdmRequired { get; set; }

		public bool DisableDownloadingAttachments { get; set; }

		public bool DisableStoringAttachments { get; set; }

		public bool DisableAnalytics { get; set; }

		public bool SupportsNotificationHistory { get; set; }

		/// <summary>
		/// Sets whether notifications go only to work devices.
		/// </summary>
		public bool SendToWorkDevicesOnly { get; set; }

		/// <summary>
		/// Sets whether the site is reached through the JSON API rather than the older XML one.
		/// </summary>
		public bool UseJsonApi { get; set; }
	}
}
