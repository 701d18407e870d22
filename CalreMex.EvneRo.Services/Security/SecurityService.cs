using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.Services.Security
{
    /// <summary>
    /// Locks or ends the user's session and locks the whole app (after data could not be cleared)
    /// or unlocks it by clearing every piece of data. Each ends on the first screen that fits the
    /// new state (ViewDescriptorFactory.GetDefaultViewDescriptor: the lockout screen while locked
    /// out, else the sign-in screen).
    /// </summary>
    public class SecurityService : ISecurityService
    {
        private readonly IAuthenticationService authenticationService;
        private readonly ISettingsService settingsService;
        private readonly IDataService dataService;
        private readonly IMessagingService messagingService;
        private readonly IUserInteractionService userInteractionService;
        private readonly INavigationService navigationService;
        private readonly IViewDescriptorFactory viewDescriptorFactory;
        private readonly IDispatcherService dispatcherService;
        private readonly ILoggingService loggingService;

        public SecurityService(
            IAuthenticationService authenticationService,
            ISettingsService settingsService,
            IDataService dataService,
            IMessagingService messagingService,
            IUserInteractionService userInteractionService,
            INavigationService navigationService,
            IViewDescriptorFactory viewDescriptorFactory,
            IDispatcherService dispatcherService,
            ILoggingService loggingService)
        {
            this.authenticationService = authenticationService;
            this.settingsService = settingsService;
            this.dataService = dataService;
            this.messagingService = messagingService;
            this.userInteractionService = userInteractionService;
            this.navigationService = navigationService;
            this.viewDescriptorFactory = viewDescriptorFactory;
            this.dispatcherService = dispatcherService;
            this.loggingService = loggingService;
        }

        /// <summary>
        /// The user has to sign in again; the session and data are kept.
        /// </summary>
        public async Task LockUserSessionAsync()
        {
            await authenticationService.LockSessionAsync().ConfigureAwait(false);
            loggingService.LogInformation("SES: User session locked");
            ShowDefaultView();
        }

        /// <summary>
        /// Signs the user out, then shows the sign-in screen.
        /// </summary>
        public async Task ClearUserSessionAsync()
        {
            await authenticationService.SignOutAsync().ConfigureAwait(false);
            ShowDefaultView();
        }

        /// <summary>
        /// Locks the app out until its data has been cleared (AppLockoutView); the lock is kept in
        /// the settings, so it holds over a restart.
        /// </summary>
        public async Task LockAppAsync()
        {
            await authenticationService.LockSessionAsync().ConfigureAwait(false);
            settingsService.AppSettings.IsLockedOut = true;
            await settingsService.SaveAppSettingsAsync().ConfigureAwait(false);
            loggingService.LogWarning("SES: Application locked");
            ShowDefaultView();
        }

        /// <summary>
        /// Clears the data, the message cache and the settings (which ends the lock); if any of
        /// them fails the app stays locked and the user may try again.
        /// </summary>
        public async Task<bool> UnlockAppAsync()
        {
            var isDataCleared = await dataService.ClearDataAsync().ConfigureAwait(false);
            await messagingService.ClearCachedDataAsync().ConfigureAwait(false);
            var isSuccessful = isDataCleared && await settingsService.ResetAppSettingsAsync().ConfigureAwait(false);
            if (!isSuccessful)
            {
                loggingService.LogError("SES: Error clearing the data to unlock the application");
                await userInteractionService.DisplayPopupAlertAsync(PopupAlertType.DataClearingError, LocalizedResources.UserInteractionService_DataClearingErrorTryAgainMessage).ConfigureAwait(false);
                return false;
            }

            loggingService.LogInformation("SES: Application unlocked");
            ShowDefaultView();
            return true;
        }

        /// <summary>
        /// Ends the session on the site and forgets it locally, without leaving the current screen.
        /// </summary>
        public Task InvalidateAuthSessionAsync() => authenticationService.SignOutAsync();

        private void ShowDefaultView() =>
            dispatcherService.InvokeOnMainThread(async () => await navigationService.NavigateAndClearAsync(viewDescriptorFactory.GetDefaultViewDescriptor()));
    }
}
