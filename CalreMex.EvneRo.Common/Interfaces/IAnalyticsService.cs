/*
 * Contract for logging an AnalyticEvent built by the Analytics classes.
 */
using CalreMex.EvneRo.Common.Analytics;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IAnalyticsService
    {
        void LogEvent(AnalyticEvent analyticEvent);
    }
}
