/*
 * Runs a site's sign-in lifecycle. ConnectToSiteAsync resolves the site, reads its configuration
 * into AppSettings and saves it. The sign-in methods, password operations and user validation then
 * pick the JSON or XML client from the saved UseJsonApi flag. Each successful sign-in goes through
 * SetAuthenticated, which raises StatusChanged; SetUnauthenticated raises it only when a signed-in
 * state ends. The in-memory flags IsAuthenticated and isOfflineSession gate password changes,
 * validation and session extension, so none of these calls the site during an offline session.
 */
using System;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Analytics;
using CalreMex.EvneRo.Common.Attributes;
using CalreMex.EvneRo.Common.Dtos;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.Services.Authentication
{
    /// <summary>
    /// Connects to a site and signs the user in and out, through the JSON API or the older XML one
    /// as AppSettings.UseJsonApi says. Session keys and tokens are kept encrypted in AppSettings,
    /// the password only as a hash, which lets the user sign in offline when the site cannot be
    /// reached. Failures are shown to the user here; callers only get false.
    /// </summary>
    public class AuthenticationService : IAuthenticationService
    {
        private readonly ISettingsService settingsService;
        /// <summary>
        /// Used on sites where UseJsonApi is true.
        /// </summary>
        private readonly ICommunicationService communicationService;
        /// <summary>
        /// Used on sites where UseJsonApi is false.
        /// </summary>
        private readonly IXmlHttpClient xmlHttpClient;
        private readonly ICryptographyService cryptographyService;
        private readonly IUserInteractionService userInteractionService;
        private readonly IAnalyticsService analyticsService;
        private readonly IDeviceInformationService deviceInformationService;
        private readonly IBiometricAuthenticationService biometricAuthenticationService;
        private readonly IDateTimeService dateTimeService;
        private readonly INavigationService navigationService;
        private readonly IViewDescriptorFactory viewDescriptorFactory;
        private readonly IDispatcherService dispatcherService;
        private readonly ILoggingService loggingService;

        /// <summary>
        /// True when the user was signed in against the stored credentials, so there is no session
        /// on the server to use.
        /// </summary>
        private bool isOfflineSession;

        /// <summary>
        /// Set while an extension request is running so ExtendUserSession does not start a second
        /// one; a finally block clears it even when the request throws.
        /// </summary>
        private bool isExtendingSession;

        /// <summary>
        /// Only stores the dependencies; nothing is read from the settings until a method runs.
        /// </summary>
        public AuthenticationService(
            ISettingsService settingsService,
            ICommunicationService communicationService,
            IXmlHttpClient xmlHttpClient,
            ICryptographyService cryptographyService,
            IUserInteractionService userInteractionService,
            IAnalyticsService analyticsService,
            IDeviceInformationService deviceInformationService,
            IBiometricAuthenticationService biometricAuthenticationService,
            IDateTimeService dateTimeService,
            INavigationService navigationService,
            IViewDescriptorFactory viewDescriptorFactory,
            IDispatcherService dispatcherService,
            ILoggingService loggingService)
        {
            this.settingsService = settingsService;
            this.communicationService = communicationService;
            this.xmlHttpClient = xmlHttpClient;
            this.cryptographyService = cryptographyService;
            this.userInteractionService = userInteractionService;
            this.analyticsService = analyticsService;
            this.deviceInformationService = deviceInformationService;
            this.biometricAuthenticationService = biometricAuthenticationService;
            this.dateTimeService = dateTimeService;
            this.navigationService = navigationService;
            this.viewDescriptorFactory = viewDescriptorFactory;
            this.dispatcherService = dispatcherService;
            this.loggingService = loggingService;
        }

        /// <summary>
        /// Raised with true on each successful sign-in, online or offline, and with false only when
        /// a signed-in state ends.
        /// </summary>
        public event EventHandler<AuthenticationServiceStatusChangedEventArgs> StatusChanged;

        /// <summary>
        /// True until the first successful sign-in of this run of the app.
        /// </summary>
        public bool IsFirstSignIn { get; private set; } = true;

        /// <summary>
        /// Kept in memory only and not saved. Only SetAuthenticated and SetUnauthenticated change
        /// it, so a restarted app starts signed out.
        /// </summary>
        public bool IsAuthenticated { get; private set; }

        /// <summary>
        /// The site's timeout in minutes, or the app's default when the site sets none.
        /// </summary>
        public TimeSpan UserInactivityTimeout
        {
            get
            {
                // Example: a site value of 0 with a default of 15 gives 15 minutes, and a site
                // value of 5 gives 5. Negative values also fall back to the default.
                var minutes = settingsService.AppSettings.UserInactivityTimeout;
                return TimeSpan.FromMinutes(minutes > 0 ? minutes : settingsService.AppConfiguration.DefaultUserInactivityTimeout);
            }
        }

        /// <summary>
        /// Read through the settings service on each access, so it always reflects the settings
        /// object that service currently holds.
        /// </summary>
        private IAppSettings AppSettings => settingsService.AppSettings;

        /// <summary>
        /// Reads the XML site configuration (which says whether to use the JSON API) and, for a
        /// JSON site, its status and configuration; only when all of them answer is the site saved.
        /// </summary>
        [ContainsLegacyApiCode]
        public async Task<bool> ConnectToSiteAsync(string baseUrl, bool isMdmProvisionedBaseUrl)
        {
            // Null means the input was empty or could not be made into a valid url; no site is
            // contacted then.
            var url = GetSiteUrl(baseUrl);
            if (url == null)
            {
                loggingService.LogWarning($"AS: Invalid site url: {baseUrl}");
                return false;
            }

            // Every site's XML configuration is read first, because it carries the UseJsonApi
            // flag.
            var xmlResponse = await xmlHttpClient.GetSiteConfigAsync(url);
            if (!xmlResponse.HasContent())
            {
                loggingService.LogWarning($"AS: Unable to read the site configuration from {url}");
                return false;
            }

            var xmlConfig = xmlResponse.Content;
            SiteConfig siteConfig = null;
            if (xmlConfig.UseJsonApi)
            {
                var statusResponse = await communicationService.GetSiteStatusAsync(url);
                // The configuration is fetched only when the status reply has content with
                // IsOnline true; otherwise configResponse is null for the check below.
                var configResponse = statusResponse.HasContent(x => x.IsOnline) ? await communicationService.GetSiteConfigAsync(url) : null;
                if (!configResponse.HasContent())
                {
                    loggingService.LogWarning($"AS: Unable to read the site status and configuration from {url}");
                    return false;
                }

                siteConfig = configResponse.Content;
            }

            // No setting is written until every required reply has arrived, so a failed connect
            // leaves the previous site's values in place.
            AppSettings.BaseUrl = url;
            AppSettings.IsMdmProvisionedBaseUrl = isMdmProvisionedBaseUrl;
            AppSettings.UseJsonApi = xmlConfig.UseJsonApi;
            // The JSON configuration wins over the XML one when present; only the JSON one carries
            // the timeouts and the validation interval.
            if (siteConfig != null)
            {
                ApplySiteConfig(siteConfig);
            }
            else
            {
                ApplySiteConfig(xmlConfig);
            }

            // When saving fails, the in-memory settings already hold the new site, but false is
            // returned and no analytics are logged.
            if (!await settingsService.SaveAppSettingsAsync())
            {
                return false;
            }

            loggingService.LogInformation($"AS: Connected to {url}");
            // The cast gives the conditional one type for both event classes.
            analyticsService.LogEvent(AppSettings.UseJsonApi ? (AnalyticEvent)new ConnectedToJsonApi() : new ConnectedToXmlApi());
            LogConfigurationEvents();
            return true;
        }

        /// <summary>
        /// Signs in on the site; when the site cannot be reached at all, against the credentials
        /// stored at the last online sign-in.
        /// </summary>
        public async Task<bool> AuthenticateInternallyAsync(string username, string password)
        {
            // Blank or whitespace-only input is refused before any network call.
            if (string.IsNullOrWhiteSpace(username) || string.IsNullOrWhiteSpace(password))
            {
                await userInteractionService.DisplayPopupAlertAsync(PopupAlertType.UserCredentialsRequired);
                return false;
            }

            try
            {
                // The lambdas defer the request until the shared helper calls it. True marks a
                // password sign-in, which picks the invalid-credentials message when the site
                // refuses.
                var isSiteReached = AppSettings.UseJsonApi
                    ? await AuthenticateWithJsonApiAsync(username, () => communicationService.AuthenticateAsync(username, password), true)
                    : await AuthenticateWithXmlApiAsync(username, (token, type) => xmlHttpClient.AuthenticateAsync(username, password, token, type));
                // Only an unreachable site falls back to offline sign-in; a refusal throws and
                // skips the fallback.
                if (!isSiteReached)
                {
                    return await AuthenticateOfflineAsync(username, password);
                }

                // Credentials are stored only after an online success, so the kept hash is one the
                // site has accepted.
                if (!await SaveCredentialsAsync(password))
                {
                    // Thrown into the catch below so a storage failure is reported like any other
                    // sign-in error.
                    throw new AuthenticationException(LocalizedResources.AuthenticationService_SignInErrorDueToStorageMessage);
                }
            }
            catch (AuthenticationException e)
            {
                loggingService.LogWarning($"AS: Online sign-in failed: {e.Message}");
                analyticsService.LogEvent(new OnlineUserSignInFailed(e.Message));
                await userInteractionService.DisplayPopupAlertAsync(PopupAlertType.SignInError, e.Message);
                return false;
            }

            // Reached only when the site accepted the user and the settings were saved.
            SetAuthenticated(false);
            analyticsService.LogEvent(new OnlineUserSignedIn());
            return true;
        }

        /// <summary>
        /// Signs in with the token the site's single sign-on page handed back; the user name comes
        /// from the site.
        /// </summary>
        public async Task<bool> AuthenticateExternallyAsync(string authToken)
        {
            try
            {
                // A null user name makes the helper take the name from the site's reply; false
                // selects the single sign-on wording on refusal.
                var isSiteReached = AppSettings.UseJsonApi
                    ? await AuthenticateWithJsonApiAsync(null, () => communicationService.AuthenticateAsync(authToken), false)
                    : await AuthenticateWithXmlApiAsync(null, (token, type) => xmlHttpClient.AuthenticateSsoAsync(authToken, token, type));
                if (!isSiteReached)
                {
                    // There is no offline fallback here: without a password there is nothing to
                    // check against the stored hash.
                    throw new AuthenticationException(LocalizedResources.UserInteractionService_NotConnectedMessage);
                }

                // Only the settings are saved; this path stores no password hash.
                if (!await settingsService.SaveAppSettingsAsync())
                {
                    throw new AuthenticationException(LocalizedResources.AuthenticationService_SignInErrorDueToStorageMessage);
                }
            }
            catch (AuthenticationException e)
            {
                loggingService.LogWarning($"AS: External sign-in failed: {e.Message}");
                analyticsService.LogEvent(new ExternalUserSignInFailed(e.Message));
                // The user always sees one generic message; the specific reason goes only to the
                // log and analytics.
                await userInteractionService.DisplayPopupAlertAsync(PopupAlertType.SignInError, LocalizedResources.ExternalSignInView_SignInErrorMessage);
                return false;
            }

            SetAuthenticated(false);
            analyticsService.LogEvent(new ExternalUserSignedIn());
            return true;
        }

        /// <summary>
        /// Ends the signed-in state but keeps the session and credentials, so the user only has to
        /// sign in again.
        /// </summary>
        public async Task LockSessionAsync()
        {
            // Locking when not signed in does nothing and saves nothing.
            if (!IsAuthenticated)
            {
                return;
            }

            // The session key, token and password hash stay in AppSettings; only the in-memory
            // state changes, which raises StatusChanged with false.
            SetUnauthenticated();
            // The save result is not checked; the lock takes effect in memory either way.
            await settingsService.SaveAppSettingsAsync();
            loggingService.LogInformation("AS: User session locked");
        }

        /// <summary>
        /// Ends the session on the site (and the device's registration for push notifications),
        /// then forgets the session locally. The user name and the stored password hash stay for
        /// the next sign-in.
        /// </summary>
        [ContainsLegacyApiCode]
        public async Task SignOutAsync()
        {
            // The server calls are skipped when no session key or token is stored, but the local
            // clean-up below runs in every case.
            if (AppSettings.UseJsonApi)
            {
                var authSessionKey = cryptographyService.DecryptString(AppSettings.AuthSessionKey);
                if (!string.IsNullOrEmpty(authSessionKey))
                {
                    await communicationService.DeleteAuthSessionAsync(authSessionKey);
                    // On the JSON path the push registration is removed by a separate call; the
                    // XML sign-out passes the device token in the same request.
                    await communicationService.DeregisterDeviceTokenAsync();
                }
            }
            else
            {
                var authToken = cryptographyService.DecryptString(AppSettings.AuthToken);
                if (!string.IsNullOrEmpty(authToken))
                {
                    await xmlHttpClient.SignOutAsync(AppSettings.Username, authToken, AppSettings.PushNotificationDeviceToken);
                }
            }

            // Cleared whether or not the server calls above succeeded.
            AppSettings.AuthSessionKey = null;
            AppSettings.AuthSessionExpiresAt = default;
            AppSettings.AuthToken = null;
            AppSettings.AuthTokenExpiryTime = default;
            AppSettings.ReportedPushNotificationDeviceToken = null;

            // Raises StatusChanged only if the user was signed in.
            SetUnauthenticated();
            await settingsService.SaveAppSettingsAsync();
            loggingService.LogInformation("AS: User signed out");
            analyticsService.LogEvent(new UserSignedOut());
        }

        [ContainsLegacyApiCode]
        public async Task<bool> ResetPasswordAsync(string username)
        {
            // Only the XML reply carries a message; on the JSON path it stays null and the alert
            // shows its own text.
            bool isSuccessful;
            string message = null;
            if (AppSettings.UseJsonApi)
            {
                var response = await communicationService.ResetPasswordAsync(username);
                isSuccessful = response.IsSuccessful();
            }
            else
            {
                var response = await xmlHttpClient.RetrievePasswordAsync(username);
                isSuccessful = response.HasContent(x => x.IsSuccess);
                message = response?.Content?.Message;
            }

            if (!isSuccessful)
            {
                // The private helper drops a blank message and falls back to the alert's default
                // text.
                await DisplayPopupAlertAsync(PopupAlertType.PasswordRecoveryError, message);
                return false;
            }

            analyticsService.LogEvent(new PasswordReset());
            await userInteractionService.DisplayPopupAlertAsync(PopupAlertType.PasswordRecoverySuccess);
            return true;
        }

        /// <summary>
        /// Changes the password, or sets the user's own password in place of one the site issued
        /// (isPasswordSet). The new password must be typed twice alike, and the user must be signed
        /// in online.
        /// </summary>
        [ContainsLegacyApiCode]
        public async Task<bool> ChangePasswordAsync(string oldPassword, string newPassword, string confirmedPassword, bool isPasswordSet)
        {
            // Chosen first because both a mismatch and a server refusal are reported under it.
            var errorAlertType = isPasswordSet ? PopupAlertType.PasswordSetError : PopupAlertType.PasswordChangeError;
            // The comparison is ordinal, so case matters; two nulls count as equal and pass this
            // check.
            if (!string.Equals(newPassword, confirmedPassword, StringComparison.Ordinal))
            {
                await userInteractionService.DisplayPopupAlertAsync(errorAlertType, LocalizedResources.AuthenticationService_PasswordsDontMatchMessage);
                return false;
            }

            // Checked after the match test, because an offline session has no server session key
            // or token to authorize the change.
            if (!IsAuthenticated || isOfflineSession)
            {
                await userInteractionService.DisplayPopupAlertAsync(PopupAlertType.OnlineSignInRequired);
                return false;
            }

            bool isSuccessful;
            string message;
            if (AppSettings.UseJsonApi)
            {
                var authSessionKey = cryptographyService.DecryptString(AppSettings.AuthSessionKey);
                var response = await communicationService.ChangePasswordAsync(authSessionKey, oldPassword, newPassword);
                isSuccessful = response.IsSuccessful();
                message = response?.Content?.Message;
            }
            else
            {
                // The XML call is sent with the stored user name and the old password, not with
                // the stored token.
                var response = await xmlHttpClient.ChangePasswordAsync(AppSettings.Username, oldPassword, newPassword);
                isSuccessful = response.HasContent(x => x.IsSuccess);
                message = response?.Content?.Message;
            }

            if (!isSuccessful)
            {
                await DisplayPopupAlertAsync(errorAlertType, message);
                return false;
            }

            // After success the user counts as having their own password in both flows, and the
            // offline hash is replaced with a hash of the new password.
            AppSettings.HasOwnPassword = true;
            // The save result is not checked; the change has already been made on the site.
            await SaveCredentialsAsync(newPassword);
            analyticsService.LogEvent(new PasswordChange());
            await userInteractionService.DisplayPopupAlertAsync(isPasswordSet ? PopupAlertType.PasswordSetSuccess : PopupAlertType.PasswordChangeSuccess);
            return true;
        }

        /// <summary>
        /// At most once per AuthValidationInterval minutes, asks the site whether the signed-in user
        /// is still valid. An invalid user is told, signed out and taken to the first screen; an
        /// unreachable site leaves things as they are.
        /// </summary>
        [ContainsLegacyApiCode]
        public async Task ValidateUserAsync()
        {
            // Signed-out and offline sessions are skipped.
            if (!IsAuthenticated || isOfflineSession)
            {
                return;
            }

            var now = dateTimeService.UtcNow;
            // Example: with an interval of 30 and the last check 10 minutes ago, this returns; at
            // 30 minutes or more the site is asked. An interval of 0 makes every call check.
            if (now - AppSettings.LastValidationCheckTime < TimeSpan.FromMinutes(AppSettings.AuthValidationInterval))
            {
                return;
            }

            bool isValid;
            if (AppSettings.UseJsonApi)
            {
                var response = await communicationService.GetUserAsync(cryptographyService.DecryptString(AppSettings.AuthSessionKey));
                // A null reply means the site was not reached, so the check time is left as it was
                // and the next call tries again.
                if (response == null)
                {
                    return;
                }

                // Only an explicit authentication error counts as invalid; any other status,
                // including other failures, keeps the user signed in.
                isValid = response.Status != NetworkResponseStatus.AuthenticationError;
                if (response.HasContent())
                {
                    // A reply with content also refreshes the display name and permissions.
                    ApplyUser(response.Content);
                }
            }
            else
            {
                var response = await xmlHttpClient.ValidateAsync(AppSettings.Username);
                // Without content the XML path cannot tell, so it returns without recording the
                // check.
                if (!response.HasContent())
                {
                    return;
                }

                isValid = response.Content.IsValid;
            }

            // The check is recorded only once an answer has arrived, and before acting on it.
            AppSettings.LastValidationCheckTime = now;
            await settingsService.SaveAppSettingsAsync();
            if (isValid)
            {
                return;
            }

            loggingService.LogWarning("AS: The signed-in user is no longer valid");
            await userInteractionService.DisplayPopupAlertAsync(PopupAlertType.UserInvalid);
            // The alert is awaited before the sign-out and the navigation reset.
            await SignOutAsync();
            // The navigation runs on the main thread, and the stack is replaced by the default
            // view, so no back entry leads to a signed-in screen.
            dispatcherService.InvokeOnMainThread(async () => await navigationService.NavigateAndClearAsync(viewDescriptorFactory.GetDefaultViewDescriptor()));
        }

        /// <summary>
        /// Records user activity. A JSON session that would run out before the user could time out
        /// is extended on the site in the background.
        /// </summary>
        public void ExtendUserSession()
        {
            // The activity time is recorded on every call, even when signed out, but it is not
            // saved here.
            var now = dateTimeService.UtcNow;
            AppSettings.LastActiveTime = now;
            // An extension is needed only when the session ends within one inactivity timeout.
            // Example: with a 15-minute timeout and 40 minutes left, nothing happens; with 10
            // left, or after expiry, an extension starts.
            if (!IsAuthenticated || isOfflineSession || !AppSettings.UseJsonApi || isExtendingSession
                || AppSettings.AuthSessionExpiresAt - now > UserInactivityTimeout)
            {
                return;
            }

            // Fire and forget: the caller is not held up and gets no result.
            ExtendAuthSessionAsync().Forget();
        }

        /// <summary>
        /// The site url as typed, made well formed and ending in "/"; a bare name (no dot, colon or
        /// slash) is the site's name in DefaultHostnameTemplate. Null when no valid url results.
        /// </summary>
        private string GetSiteUrl(string baseUrl)
        {
            // Surrounding whitespace is dropped; null or empty input gives null.
            var url = baseUrl?.Trim();
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }

            // Example: "Acme" has none of these characters, so it is lowercased to "acme" and
            // formatted into the template; "acme.org" contains a dot and is used as typed.
            if (url.IndexOfAny(new[] { '.', ':', '/' }) < 0)
            {
                url = string.Format(settingsService.AppConfiguration.DefaultHostnameTemplate, url.ToLowerInvariant());
            }

            url = url.ToWellFormedUrl();
            // Added so every saved BaseUrl ends the same way.
            if (!url.EndsWith("/", StringComparison.Ordinal))
            {
                url += "/";
            }

            // Validity is checked last, after the template and the slash have been applied.
            return url.IsValidUrl() ? url : null;
        }

        /// <summary>
        /// Copies the JSON site configuration, including the inactivity timeout and the validation
        /// interval.
        /// </summary>
        private void ApplySiteConfig(SiteConfig siteConfig)
        {
            AppSettings.ServerCodeBaseVersion = siteConfig.CodeBaseVersion;
            AppSettings.BrandingColor = siteConfig.BrandingColor;
            AppSettings.IsGdprEnabled = siteConfig.IsGdprEnabled;
            // Single sign-on switches the app to external sign-in; otherwise the user signs in
            // with a password.
            AppSettings.AuthType = siteConfig.IsSsoEnabled ? AuthType.External : AuthType.Internal;
            AppSettings.IsMdmRequired = siteConfig.IsMdmRequired;
            AppSettings.DisableDownloadingAttachments = siteConfig.DisableDownloadingAttachments;
            AppSettings.DisableStoringAttachments = siteConfig.DisableStoringAttachments;
            AppSettings.DisableAnalytics = siteConfig.DisableAnalytics;
            AppSettings.UserInactivityTimeout = siteConfig.UserInactivityTimeout;
            AppSettings.AuthValidationInterval = siteConfig.UserValidationInterval;
            AppSettings.SupportsNotificationHistory = siteConfig.SupportsNotificationHistory;
            AppSettings.SendToWorkDevicesOnly = siteConfig.SendToWorkDevicesOnly;
        }

        /// <summary>
        /// The XML site gives no timeouts here; they come with its sign-in reply.
        /// </summary>
        [ContainsLegacyApiCode]
        private void ApplySiteConfig(SiteConfigResponse siteConfig)
        {
            AppSettings.ServerCodeBaseVersion = siteConfig.Version;
            AppSettings.BrandingColor = siteConfig.BrandingColor;
            AppSettings.IsGdprEnabled = siteConfig.IsGdprEnabled;
            AppSettings.AuthType = siteConfig.IsSsoEnabled ? AuthType.External : AuthType.Internal;
            AppSettings.IsMdmRequired = siteConfig.IsMdmRequired;
            AppSettings.DisableDownloadingAttachments = siteConfig.DisableDownloadingAttachments;
            AppSettings.DisableStoringAttachments = siteConfig.DisableStoringAttachments;
            AppSettings.DisableAnalytics = siteConfig.DisableAnalytics;
            // The XML site is always treated as having no notification history.
            AppSettings.SupportsNotificationHistory = false;
        }

        /// <summary>
        /// Logs an event for each managed setting in force, and always logs the attachment download
        /// and storage status.
        /// </summary>
        private void LogConfigurationEvents()
        {
            var managedAppConfig = settingsService.ManagedAppConfig;
            // The server url and user name events are sent only when MDM is on and that value is
            // present; each records whether editing it is allowed.
            if (managedAppConfig.IsMdmEnabled)
            {
                analyticsService.LogEvent(new MdmEnabled());
                if (!string.IsNullOrWhiteSpace(managedAppConfig.ServerUrl))
                {
                    analyticsService.LogEvent(new MdmServerUrl(managedAppConfig.EnableMdmServerUrlEditing));
                }

                if (!string.IsNullOrWhiteSpace(managedAppConfig.Username))
                {
                    analyticsService.LogEvent(new MdmUsername(managedAppConfig.EnableMdmUsernameEditing));
                }
            }

            analyticsService.LogEvent(new MdmAttachmentDownloading(settingsService.DownloadAttachmentsStatus()));
            analyticsService.LogEvent(new MdmAttachmentStoring(settingsService.StoreAttachmentsStatus()));
        }

        /// <summary>
        /// Opens a session and reads the user; the user name is the one typed, or for single
        /// sign-on the site's. False when the site could not be reached; a refusal throws.
        /// </summary>
        private async Task<bool> AuthenticateWithJsonApiAsync(string username, Func<Task<NetworkResponse<AuthSession>>> authenticateAsync, bool isPasswordSignIn)
        {
            // A null response is taken as not reaching the site, which lets a password sign-in
            // fall back to offline.
            var sessionResponse = await authenticateAsync();
            if (sessionResponse == null)
            {
                return false;
            }

            // Only an authentication error counts as a refusal; other statuses go on to the user
            // check.
            if (sessionResponse.Status == NetworkResponseStatus.AuthenticationError)
            {
                throw new AuthenticationException(isPasswordSignIn
                    ? LocalizedResources.AuthenticationService_InvalidCredentialsMessage
                    : LocalizedResources.ExternalSignInView_SignInErrorMessage);
            }

            // The user is read with the new session key; a reply without a key leaves userResponse
            // null for the check below.
            var userResponse = sessionResponse.HasContent(x => !string.IsNullOrEmpty(x.Key))
                ? await communicationService.GetUserAsync(sessionResponse.Content.Key)
                : null;
            if (!userResponse.HasContent())
            {
                // This also happens when the session could not be used, so the user gets the
                // generic error rather than the offline fallback.
                throw new AuthenticationException(LocalizedResources.UserInteractionService_SignInErrorMessage);
            }

            // The user name is set first: the encryption key is derived from it.
            AppSettings.Username = username ?? userResponse.Content.Username;
            // Only the encrypted form of the session key is written to AppSettings.
            AppSettings.AuthSessionKey = cryptographyService.EncryptString(sessionResponse.Content.Key);
            AppSettings.AuthSessionExpiresAt = sessionResponse.Content.ExpiresAt;
            ApplyUser(userResponse.Content);
            return true;
        }

        /// <summary>
        /// Signs in through the XML API, which also registers the device's push token. False when
        /// the site could not be reached; a refusal throws.
        /// </summary>
        [ContainsLegacyApiCode]
        private async Task<bool> AuthenticateWithXmlApiAsync(string username, Func<string, string, Task<NetworkResponse<AuthResponse>>> authenticateAsync)
        {
            // The current push token is sent with the sign-in and, on success, recorded as
            // reported.
            var deviceToken = AppSettings.PushNotificationDeviceToken;
            var response = await authenticateAsync(deviceToken, deviceInformationService.PlatformType.ToString());
            if (response == null)
            {
                return false;
            }

            var authResponse = response.Content;
            // A reply without content, or with IsSuccess false, counts as a refusal.
            if (authResponse == null || !authResponse.IsSuccess)
            {
                // With no content at all, the chain yields null and the generic sign-in error is
                // used; otherwise the site's message passes through ToNonEmpty with the
                // invalid-credentials text.
                throw new AuthenticationException(authResponse?.Message.ToNonEmpty(LocalizedResources.AuthenticationService_InvalidCredentialsMessage)
                                                  ?? LocalizedResources.UserInteractionService_SignInErrorMessage);
            }

            // The user name is set first: the encryption key is derived from it.
            AppSettings.Username = username ?? authResponse.Username;
            AppSettings.AuthToken = cryptographyService.EncryptString(authResponse.Token);
            AppSettings.AuthTokenExpiryTime = authResponse.ExpiryDate;
            // The XML reply's user name also serves as the display name.
            AppSettings.UserDisplayName = authResponse.Username;
            AppSettings.HasOwnPassword = authResponse.HasOwnPassword;
            // Unlike the JSON path, the timeouts come from the sign-in reply and overwrite any
            // earlier values.
            AppSettings.UserInactivityTimeout = authResponse.SoftEntryTimeout;
            AppSettings.AuthValidationInterval = authResponse.ValidationCheck;
            AppSettings.BrandingColor = authResponse.BrandingColor.ToNonEmpty(AppSettings.BrandingColor);
            AppSettings.CanCreateIncidents = authResponse.CanCreateIncidents;
            AppSettings.CanSendEmailNotifications = authResponse.CanSendEmail;
            AppSettings.CanSendMobileAppNotifications = authResponse.CanSendMobileApp;
            AppSettings.CanSendSmsNotifications = authResponse.CanSendSms;
            // The XML API grants no voice permission, so it is always off here.
            AppSettings.CanSendVoiceNotifications = false;
            AppSettings.ReportedPushNotificationDeviceToken = deviceToken;
            return true;
        }

        private void ApplyUser(User user)
        {
            AppSettings.UserDisplayName = user.DisplayName;
            AppSettings.HasOwnPassword = user.HasOwnPassword;
            // A missing permissions object turns every permission off.
            AppSettings.CanCreateIncidents = user.Permissions?.CanCreateIncidents ?? false;
            AppSettings.CanSendEmailNotifications = user.Permissions?.CanSendEmailNotifications ?? false;
            AppSettings.CanSendMobileAppNotifications = user.Permissions?.CanSendMobileAppNotifications ?? false;
            AppSettings.CanSendSmsNotifications = user.Permissions?.CanSendSmsNotifications ?? false;
            AppSettings.CanSendVoiceNotifications = user.Permissions?.CanSendVoiceNotifications ?? false;
        }

        /// <summary>
        /// Keeps the password's hash for offline sign-in (and the password itself with the
        /// biometric service, where there is one) and saves the settings; false when saving fails.
        /// </summary>
        private Task<bool> SaveCredentialsAsync(string password)
        {
            // Replaces any earlier hash; the plain password is not written to AppSettings.
            AppSettings.Password = cryptographyService.HashData(password);
            if (biometricAuthenticationService.IsSupported)
            {
                // HasSecurePassword records whether the biometric store took the password; when
                // biometrics are unsupported it keeps its old value.
                AppSettings.HasSecurePassword = biometricAuthenticationService.SavePassword(password);
            }

            return settingsService.SaveAppSettingsAsync();
        }

        private async Task<bool> AuthenticateOfflineAsync(string username, string password)
        {
            // Offline sign-in needs a stored hash and the same user name, compared without regard
            // to case.
            var hasStoredCredentials = !string.IsNullOrEmpty(AppSettings.Password)
                                       && string.Equals(username, AppSettings.Username, StringComparison.OrdinalIgnoreCase);
            // Example: if the last online user was "ann" and "Ann" is typed, the names match, and
            // the hash of the typed password must then equal the stored one.
            if (!hasStoredCredentials || cryptographyService.HashData(password) != AppSettings.Password)
            {
                // Without stored credentials the user is told there is no connection rather than
                // that the password is wrong.
                var message = hasStoredCredentials ? LocalizedResources.AuthenticationService_InvalidCredentialsMessage : LocalizedResources.UserInteractionService_NotConnectedMessage;
                loggingService.LogWarning($"AS: Offline sign-in failed: {message}");
                analyticsService.LogEvent(new OfflineUserSignInFailed(message));
                if (hasStoredCredentials)
                {
                    await userInteractionService.DisplayPopupAlertAsync(PopupAlertType.SignInError, message);
                }
                else
                {
                    await userInteractionService.DisplayPopupAlertAsync(PopupAlertType.NotConnected);
                }

                return false;
            }

            // In an offline session IsAuthenticated is true, but password changes, validation and
            // session extension are skipped.
            SetAuthenticated(true);
            analyticsService.LogEvent(new OfflineUserSignedIn());
            return true;
        }

        private async Task ExtendAuthSessionAsync()
        {
            // Set before the first await, so ExtendUserSession calls made meanwhile return early.
            isExtendingSession = true;
            try
            {
                // The key is decrypted only for this request; it stays encrypted in the settings.
                var response = await communicationService.ExtendAuthSessionAsync(cryptographyService.DecryptString(AppSettings.AuthSessionKey)).ConfigureAwait(false);
                // A reply without content leaves the old expiry, so the next activity tries again.
                if (response.HasContent())
                {
                    AppSettings.AuthSessionExpiresAt = response.Content.ExpiresAt;
                    await settingsService.SaveAppSettingsAsync().ConfigureAwait(false);
                }
            }
            finally
            {
                isExtendingSession = false;
            }
        }

        /// <summary>
        /// isOffline decides which features may call the site; the activity time starts now, so the
        /// inactivity timeout counts from sign-in.
        /// </summary>
        private void SetAuthenticated(bool isOffline)
        {
            isOfflineSession = isOffline;
            IsFirstSignIn = false;
            IsAuthenticated = true;
            AppSettings.LastActiveTime = dateTimeService.UtcNow;
            loggingService.LogInformation(isOffline ? "AS: User signed in offline" : "AS: User signed in");
            StatusChanged?.Invoke(this, new AuthenticationServiceStatusChangedEventArgs(true));
        }

        private void SetUnauthenticated()
        {
            // Read first so StatusChanged with false fires only on a real change; repeated calls
            // stay silent.
            var wasAuthenticated = IsAuthenticated;
            IsAuthenticated = false;
            isOfflineSession = false;
            if (wasAuthenticated)
            {
                StatusChanged?.Invoke(this, new AuthenticationServiceStatusChangedEventArgs(false));
            }
        }

        /// <summary>
        /// A blank message uses the alert's built-in text instead of showing an empty one.
        /// </summary>
        private Task DisplayPopupAlertAsync(PopupAlertType popupAlertType, string message) =>
            string.IsNullOrWhiteSpace(message)
                ? userInteractionService.DisplayPopupAlertAsync(popupAlertType)
                : userInteractionService.DisplayPopupAlertAsync(popupAlertType, message);
    }
}
