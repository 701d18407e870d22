/*
 * Supplies fixed settings through IAppConfiguration: relative API, legacy service, mobile site and
 * privacy notice paths, a host name template with a {0} slot, and two numeric timeouts.
 */
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Services.Settings
{
	public class AppConfiguration : IAppConfiguration
	{
		public string ApiPath => @"api/mobile/";
		public string LegacyApiPath => @"service/evnero.svc/";
		public string DefaultHostnameTemplate => @"https://{0}.continuity-portal.example";
		public double DefaultUserInactivityTimeout => 10;
		public string MobileWebSitePath => @"mobile";
		public double NetworkCheckTimeout => 30;
		public string PrivacyNoticePath => @"Mobile/PrivacyNotice.aspx";
	}
}
