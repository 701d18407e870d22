using CalreMex.EvneRo.Common.Interfaces;
using Microsoft.AppCenter;
using AppCenterAnalytics = Microsoft.AppCenter.Analytics.Analytics;
using AppCenterCrashes = Microsoft.AppCenter.Crashes.Crashes;

namespace CalreMex.EvneRo.Services.Analytics
{
    /// <summary>
    /// Starts App Center Analytics and Crashes when it is created; ServiceLocator creates it once
    /// the culture is set, so App Center reports the right language. No app secret is in the code.
    /// </summary>
    public class AppCenterInitService : IAppCenterInitService
    {
        public AppCenterInitService(ILoggingService loggingService)
        {
            AppCenter.Start(typeof(AppCenterAnalytics), typeof(AppCenterCrashes));
            loggingService.LogInformation("ACIS: App Center started");
        }
    }
}
