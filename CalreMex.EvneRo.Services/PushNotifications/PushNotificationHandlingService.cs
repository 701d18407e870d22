/*
 * Reacts to three events: a new platform push token, a sign-in or sign-out, and a tapped
 * notification. Token events store the token in AppSettings with a due flag.
 * ReportDeviceTokenAsync then sends it through the JSON or the XML API, as UseJsonApi chooses, and
 * only on success records it as reported and clears the flag. A tap sets a flag on
 * IDeepLinkService and opens the Alerts folder at once if the user is signed in; otherwise the
 * flag waits. The constructor subscribes to all three events and Dispose removes them, so the
 * instance reacts until it is disposed.
 */
using System;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Attributes;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Services.PushNotifications
{
    /// <summary>
    /// Keeps the site told of the device's push token and opens the messages when the user taps a
    /// notification. A token that changes is stored and reported once the user is signed in online
    /// (through the JSON API, or the XML devicetoken call); a tap while signed out is remembered in
    /// IDeepLinkService for the home screen to act on once its data is loaded after the sign-in.
    /// </summary>
    public class PushNotificationHandlingService : IPushNotificationHandlingService, IDisposable
    {
        private readonly IPushNotificationService pushNotificationService;
        private readonly IAuthenticationService authenticationService;
        private readonly ISettingsService settingsService;
        private readonly ICommunicationService communicationService;
        private readonly IXmlHttpClient xmlHttpClient;
        private readonly ICryptographyService cryptographyService;
        private readonly IDeviceInformationService deviceInformationService;
        private readonly IDeepLinkService deepLinkService;
        private readonly INavigationService navigationService;
        private readonly IViewDescriptorFactory viewDescriptorFactory;
        private readonly IDispatcherService dispatcherService;
        private readonly ILoggingService loggingService;

        /// <summary>
        /// Guards Dispose so a second call does not unsubscribe again.
        /// </summary>
        private bool isDisposed;

        public PushNotificationHandlingService(
            IPushNotificationService pushNotificationService,
            IAuthenticationService authenticationService,
            ISettingsService settingsService,
            ICommunicationService communicationService,
            IXmlHttpClient xmlHttpClient,
            ICryptographyService cryptographyService,
            IDeviceInformationService deviceInformationService,
            IDeepLinkService deepLinkService,
            INavigationService navigationService,
            IViewDescriptorFactory viewDescriptorFactory,
            IDispatcherService dispatcherService,
            ILoggingService loggingService)
        {
            this.pushNotificationService = pushNotificationService;
            this.authenticationService = authenticationService;
            this.settingsService = settingsService;
            this.communicationService = communicationService;
            this.xmlHttpClient = xmlHttpClient;
            this.cryptographyService = cryptographyService;
            this.deviceInformationService = deviceInformationService;
            this.deepLinkService = deepLinkService;
            this.navigationService = navigationService;
            this.viewDescriptorFactory = viewDescriptorFactory;
            this.dispatcherService = dispatcherService;
            this.loggingService = loggingService;

            // Subscribing here means the service reacts as soon as it is built; each of these
            // handlers is removed again in Dispose.
            this.pushNotificationService.DeviceTokenUpdated += OnPushNotificationServiceDeviceTokenUpdated;
            this.pushNotificationService.NotificationActioned += OnPushNotificationServiceNotificationActioned;
            this.authenticationService.StatusChanged += OnAuthenticationServiceStatusChanged;
        }

        public void Dispose()
        {
            if (isDisposed)
            {
                return;
            }

            pushNotificationService.DeviceTokenUpdated -= OnPushNotificationServiceDeviceTokenUpdated;
            pushNotificationService.NotificationActioned -= OnPushNotificationServiceNotificationActioned;
            authenticationService.StatusChanged -= OnAuthenticationServiceStatusChanged;
            isDisposed = true;
        }

        private async void OnPushNotificationServiceDeviceTokenUpdated(object sender, PushNotificationServiceDeviceTokenUpdatedEventArgs e)
        {
            var appSettings = settingsService.AppSettings;
            // && binds tighter than ||, so this stops on a blank token or on one that is both
            // stored and already reported. For example, with token B stored but A reported, a new
            // B goes on and is flagged.
            if (string.IsNullOrWhiteSpace(e.DeviceToken) || e.DeviceToken == appSettings.PushNotificationDeviceToken
                && e.DeviceToken == appSettings.ReportedPushNotificationDeviceToken)
            {
                return;
            }

            appSettings.PushNotificationDeviceToken = e.DeviceToken;
            appSettings.ShouldReportPushNotificationDeviceToken = true;
            // Saving before reporting keeps the new token and its due flag even if the report
            // fails or the user is signed out, so a later sign-in can still send it.
            await settingsService.SaveAppSettingsAsync().ConfigureAwait(false);
            await ReportDeviceTokenAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// On each sign-in the platform's current token is taken, and a token the site has not yet
        /// been given is reported.
        /// </summary>
        private async void OnAuthenticationServiceStatusChanged(object sender, AuthenticationServiceStatusChangedEventArgs e)
        {
            if (!e.IsAuthenticated)
            {
                return;
            }

            var appSettings = settingsService.AppSettings;
            appSettings.PushNotificationDeviceToken = pushNotificationService.DeviceToken.ToNonEmpty(appSettings.PushNotificationDeviceToken);
            // This only ever sets the flag: a token equal to the reported one leaves whatever flag
            // is stored, and clearing is left to a successful report.
            if (appSettings.PushNotificationDeviceToken != appSettings.ReportedPushNotificationDeviceToken)
            {
                appSettings.ShouldReportPushNotificationDeviceToken = true;
            }

            await ReportDeviceTokenAsync().ConfigureAwait(false);
        }

        private void OnPushNotificationServiceNotificationActioned(object sender, PushNotificationServiceNotificationActionedEventArgs e)
        {
            // The flag is set before the attempt to open, so a tap while signed out stays
            // scheduled after OpenScheduledNotifications returns early.
            deepLinkService.IsScheduledToOpenNotifications = true;
            OpenScheduledNotifications();
        }

        private void OpenScheduledNotifications()
        {
            if (!deepLinkService.IsScheduledToOpenNotifications || !authenticationService.IsAuthenticated)
            {
                return;
            }

            // The flag is cleared before the history check, so on a site without notification
            // history the tap is dropped rather than kept for later.
            deepLinkService.IsScheduledToOpenNotifications = false;
            if (!settingsService.AppSettings.SupportsNotificationHistory)
            {
                return;
            }

            var viewDescriptor = viewDescriptorFactory.GetMessageFolderViewDescriptor(new MessageFolderViewArgs { FolderType = MessageFolderType.Alerts });
            // Navigation is handed to the main thread through the dispatcher and is not awaited,
            // so this method returns at once.
            dispatcherService.InvokeOnMainThread(async () => await navigationService.NavigateAsync(viewDescriptor));
        }

        /// <summary>
        /// Reports the stored token when it is due and the user has a session on the site; a
        /// failure leaves it due for the next sign-in.
        /// </summary>
        [ContainsLegacyApiCode]
        private async Task ReportDeviceTokenAsync()
        {
            var appSettings = settingsService.AppSettings;
            var deviceToken = appSettings.PushNotificationDeviceToken;
            // Each of these checks returns with the flag untouched, so a token skipped here is
            // still due on the next token change or sign-in.
            if (!appSettings.ShouldReportPushNotificationDeviceToken || string.IsNullOrWhiteSpace(deviceToken) || !authenticationService.IsAuthenticated)
            {
                return;
            }

            bool isReported;
            if (appSettings.UseJsonApi)
            {
                var authSessionKey = cryptographyService.DecryptString(appSettings.AuthSessionKey);
                // An empty decrypted key short-circuits the &&, which counts as a failed report
                // without calling the site.
                isReported = !string.IsNullOrEmpty(authSessionKey)
                             && (await communicationService.RegisterDeviceTokenAsync(authSessionKey, deviceToken).ConfigureAwait(false)).IsSuccessful();
            }
            else
            {
                var authToken = cryptographyService.DecryptString(appSettings.AuthToken);
                // The XML call sends the username, the decrypted token and the name of the
                // platform type; success is judged by HasContent with the reply's IsSuccess.
                isReported = !string.IsNullOrEmpty(authToken)
                             && (await xmlHttpClient.SetDeviceTokenAsync(appSettings.Username, authToken, deviceInformationService.PlatformType.ToString(), deviceToken)
                                 .ConfigureAwait(false)).HasContent(x => x.IsSuccess);
            }

            if (!isReported)
            {
                loggingService.LogWarning("PNHS: Unable to report the push notification device token");
                return;
            }

            // Recording the reported token lets the token-updated handler skip the same token next
            // time, and the save makes that hold across restarts.
            appSettings.ReportedPushNotificationDeviceToken = deviceToken;
            appSettings.ShouldReportPushNotificationDeviceToken = false;
            await settingsService.SaveAppSettingsAsync().ConfigureAwait(false);
            loggingService.LogInformation("PNHS: Push notification device token reported");
        }
    }
}
