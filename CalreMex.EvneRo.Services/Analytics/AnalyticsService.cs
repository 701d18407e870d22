/*
 * Forwards events to App Center after a null check and a settings check, and logs each event it
 * sends.
 */
using CalreMex.EvneRo.Common.Analytics;
using CalreMex.EvneRo.Common.Interfaces;
using AppCenterAnalytics = Microsoft.AppCenter.Analytics.Analytics;

namespace CalreMex.EvneRo.Services.Analytics
{
    /// <summary>
    /// Sends usage events to App Center Analytics, unless the site has turned analytics off
    /// (siteconfig disableAnalytics, kept in AppSettings.DisableAnalytics).
    /// </summary>
    public class AnalyticsService : IAnalyticsService
    {
        private readonly ISettingsService settingsService;
        private readonly ILoggingService loggingService;

        public AnalyticsService(ISettingsService settingsService, ILoggingService loggingService)
        {
            this.settingsService = settingsService;
            this.loggingService = loggingService;
        }

        public void LogEvent(AnalyticEvent analyticEvent)
        {
            // A null event is dropped without a trace; DisableAnalytics is read from the current
            // AppSettings on every call, so it follows whichever site was connected last.
            if (analyticEvent == null || settingsService.AppSettings.DisableAnalytics)
            {
                return;
            }

            // The event's string form goes to the log before it is tracked.
            loggingService.LogInformation($"AS: {analyticEvent}");
            AppCenterAnalytics.TrackEvent(analyticEvent.Name, analyticEvent.Properties);
        }
    }
}
