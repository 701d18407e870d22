/*
 * Resets the application to a clean state. It runs a fixed sequence of teardown calls across the
 * injected services, then uses two of their results to decide whether to report failure or go to
 * the default view. The order is: invalidate the security session, clear stored data, clear the
 * messaging cache, clear browser data, delete the biometric password, and finally reset the app
 * settings. Only the data-clearing and settings-reset steps return a status used here. The other
 * steps are awaited or called, but their outcome does not change the returned value. On failure
 * the user sees an alert, and a failed data clear also locks the app.
 */
using System;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Services
{
    /// <inheritdoc />
    public class AppResetService : IAppResetService
    {
        /// <summary>
        /// Each dependency is set once by the constructor and never reassigned; the reset sequence
        /// only reads them.
        /// </summary>
        private readonly ISettingsService settingsService;
        private readonly IUserInteractionService userInteractionService;
        private readonly ILoggingService loggingService;
        private readonly ISecurityService securityService;
        private readonly IDataService dataService;
        private readonly IMessagingService messagingService;
        private readonly IPlatformTaskService platformTaskService;
        private readonly IBiometricAuthenticationService biometricAuthenticationService;
        private readonly IViewDescriptorFactory viewDescriptorFactory;
        private readonly INavigationService navigationService;
        private readonly IDispatcherService dispatcherService;

        /// <summary>
        /// Initializes a new instance of the <see cref="AppResetService"/> class.
        /// </summary>
        /// <param name="settingsService">The settings service.</param>
        /// <param name="userInteractionService">The user interaction service.</param>
        /// <param name="loggingService">The logging service.</param>
        /// <param name="securityService">The security service.</param>
        /// <param name="dataService">The data service.</param>
        /// <param name="messagingService">The messaging service.</param>
        /// <param name="platformTaskService">The platform task service.</param>
        /// <param name="biometricAuthenticationService">The biometric authentication service.</param>
        /// <param name="viewDescriptorFactory">The view descriptor factory.</param>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="dispatcherService">The dispatcher service.</param>
        public AppResetService(ISettingsService settingsService, IUserInteractionService userInteractionService,
            ILoggingService loggingService, ISecurityService securityService, IDataService dataService,
            IMessagingService messagingService, IPlatformTaskService platformTaskService,
            IBiometricAuthenticationService biometricAuthenticationService, IViewDescriptorFactory viewDescriptorFactory,
            INavigationService navigationService, IDispatcherService dispatcherService)
        {
            // No null checks are made here, so a missing dependency only shows up when
            // ResetAppAsync reaches the call that uses it.
            this.settingsService = settingsService;
            this.userInteractionService = userInteractionService;
            this.loggingService = loggingService;
            this.securityService = securityService;
            this.dataService = dataService;
            this.messagingService = messagingService;
            this.platformTaskService = platformTaskService;
            this.biometricAuthenticationService = biometricAuthenticationService;
            this.viewDescriptorFactory = viewDescriptorFactory;
            this.navigationService = navigationService;
            this.dispatcherService = dispatcherService;
        }

        #region Implementation of IAppResetService

        /// <inheritdoc />
        public async Task<bool> ResetAppAsync()
        {
            // Invalidate security session
            await this.securityService.InvalidateAuthSessionAsync().ConfigureAwait(false);

            // Clear the data
            bool isDataCleared = await this.dataService.ClearDataAsync().ConfigureAwait(false);

            // Clear Messaging Cache
            await this.messagingService.ClearCachedDataAsync().ConfigureAwait(false);

            // Clear browser data
            await this.platformTaskService.ClearBrowserDataAsync().ConfigureAwait(false);

            // delete biometric password
            this.biometricAuthenticationService.DeletePassword();

            // Reset the app settings
            bool isAppSettingsReset = await this.settingsService.ResetAppSettingsAsync().ConfigureAwait(false);

            // Success needs both reported steps. For example, data cleared (true) but settings not
            // reset (false) gives false: the error is logged once, the data branch is skipped, and
            // the settings branch below runs.
            bool isSuccessful = isDataCleared && isAppSettingsReset;
            if (!isSuccessful)
            {
                this.loggingService.LogError("ARS: Error resetting the application data");
            }

            // The data failure is checked before the settings failure. If both fail, the user sees
            // only the data-clearing alert and the method returns before the settings alert.
            if (!isDataCleared)
            {
                await this.userInteractionService.DisplayPopupAlertAsync(PopupAlertType.DataClearingError).ConfigureAwait(false);
                // Locking happens only on this path, after the alert call completes; a
                // settings-only failure leaves the app unlocked.
                await this.securityService.LockAppAsync().ConfigureAwait(false);
                return false;
            }

            // Reached only when data was cleared, so this alert stands for a settings-only
            // failure.
            if (!isAppSettingsReset)
            {
                await this.userInteractionService.DisplayPopupAlertAsync(PopupAlertType.ErrorResettingApp).ConfigureAwait(false);
                return false;
            }

            this.loggingService.LogInformation("ARS: Successfully reset application data");

            // Every await above uses ConfigureAwait(false), so this point may run off the main
            // thread. Navigation is therefore dispatched to the main thread. The dispatched call
            // is not awaited, so true is returned without waiting for navigation to finish.
            this.dispatcherService.InvokeOnMainThread(async () => await this.navigationService.NavigateAndClearAsync(this.viewDescriptorFactory.GetDefaultViewDescriptor()));
            return true;
        }

        #endregion
    }
}
