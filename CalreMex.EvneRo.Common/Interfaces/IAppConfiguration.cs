/*
 * Read-only app configuration: the API and legacy API paths, a default host name template,
 * timeouts, and paths for the mobile site and the privacy notice.
 */
namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IAppConfiguration
    {
        string ApiPath { get; }
        string LegacyApiPath { get; }
        string DefaultHostnameTemplate { get; }
        double DefaultUserInactivityTimeout { get; }
        string MobileWebSitePath { get; }
        double NetworkCheckTimeout { get; }
        string PrivacyNoticePath { get; }
    }
}
