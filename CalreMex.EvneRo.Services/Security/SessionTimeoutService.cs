using System;
using System.Threading;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Analytics;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Services.Security
{
    /// <summary>
    /// Locks the user's session once the user has done nothing for UserInactivityTimeout. Each
    /// activity (MainActivity.OnUserInteraction → UserActivityService) moves LastActiveTime on; a
    /// timer watches it while the user is signed in, and an activity or a resume that comes after
    /// the timeout (the timer does not run while the app sleeps) locks at once.
    /// </summary>
    public class SessionTimeoutService : ISessionTimeoutService, IDisposable
    {
        private readonly IUserActivityService userActivityService;
        private readonly IAuthenticationService authenticationService;
        private readonly ISecurityService securityService;
        private readonly ISettingsService settingsService;
        private readonly IAppLifetimeService appLifetimeService;
        private readonly IDateTimeService dateTimeService;
        private readonly IAnalyticsService analyticsService;
        private readonly ILoggingService loggingService;
        private readonly Timer timer;
        private readonly object timerLock = new object();

        private bool isDisposed;

        public SessionTimeoutService(
            IUserActivityService userActivityService,
            IAuthenticationService authenticationService,
            ISecurityService securityService,
            ISettingsService settingsService,
            IAppLifetimeService appLifetimeService,
            IDateTimeService dateTimeService,
            IAnalyticsService analyticsService,
            ILoggingService loggingService)
        {
            this.userActivityService = userActivityService;
            this.authenticationService = authenticationService;
            this.securityService = securityService;
            this.settingsService = settingsService;
            this.appLifetimeService = appLifetimeService;
            this.dateTimeService = dateTimeService;
            this.analyticsService = analyticsService;
            this.loggingService = loggingService;
            this.timer = new Timer(_ => CheckTimeout());

            this.userActivityService.ActivityRegistered += OnUserActivityServiceActivityRegistered;
            this.authenticationService.StatusChanged += OnAuthenticationServiceStatusChanged;
            this.appLifetimeService.ApplicationResuming += OnAppLifetimeServiceApplicationResuming;
        }

        public void Dispose()
        {
            if (isDisposed)
            {
                return;
            }

            userActivityService.ActivityRegistered -= OnUserActivityServiceActivityRegistered;
            authenticationService.StatusChanged -= OnAuthenticationServiceStatusChanged;
            appLifetimeService.ApplicationResuming -= OnAppLifetimeServiceApplicationResuming;
            lock (timerLock)
            {
                timer.Dispose();
                isDisposed = true;
            }
        }

        private void OnUserActivityServiceActivityRegistered(object sender, UserActivityServiceActivityRegisteredEventArgs e)
        {
            // An activity after the timeout does not count: the session has already run out.
            if (!CheckTimeout())
            {
                return;
            }

            authenticationService.ExtendUserSession();
            Schedule(authenticationService.UserInactivityTimeout);
        }

        private void OnAuthenticationServiceStatusChanged(object sender, AuthenticationServiceStatusChangedEventArgs e)
        {
            if (e.IsAuthenticated)
            {
                Schedule(authenticationService.UserInactivityTimeout);
            }
            else
            {
                Schedule(Timeout.InfiniteTimeSpan);
            }
        }

        private void OnAppLifetimeServiceApplicationResuming(object sender, EventArgs e) => CheckTimeout();

        /// <summary>
        /// Locks the session when the time since the last activity has reached the timeout, else
        /// sets the timer for the rest. Returns whether the session is still active.
        /// </summary>
        private bool CheckTimeout()
        {
            // Under the lock, so the timer and an activity cannot both lock the session; locking
            // signs the user out of the session at once, before any await.
            lock (timerLock)
            {
                if (isDisposed || !authenticationService.IsAuthenticated)
                {
                    return false;
                }

                var remaining = settingsService.AppSettings.LastActiveTime + authenticationService.UserInactivityTimeout - dateTimeService.UtcNow;
                if (remaining > TimeSpan.Zero)
                {
                    Schedule(remaining);
                    return true;
                }

                loggingService.LogInformation("STS: User session timed out");
                analyticsService.LogEvent(new UserSessionTimedOut());
                securityService.LockUserSessionAsync().Forget();
                return false;
            }
        }

        private void Schedule(TimeSpan dueTime)
        {
            lock (timerLock)
            {
                if (!isDisposed)
                {
                    timer.Change(dueTime, Timeout.InfiniteTimeSpan);
                }
            }
        }
    }
}
