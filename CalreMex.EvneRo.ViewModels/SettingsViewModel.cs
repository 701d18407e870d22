/*
 * Backs the settings screen. It exposes read-only views of app settings, managed app config,
 * connection state and authentication state. Its commands change a setting, refresh data, open
 * external pages, or navigate to the reset, password-change and about screens. Most displayed
 * values are computed on each read from the services, so the push-notification flag is the only
 * state it keeps. Change notifications come from three service events subscribed in the
 * constructor and removed in OnDisposing, plus the shared BusyViewModel's status callback. A
 * setting change runs inside BusyViewModel's StartLoadingAsync/FinishLoading pair, which also
 * gates the commands' can-execute checks.
 */
using System;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Analytics;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.ViewModels
{
    public class SettingsViewModel : ViewModel<ViewArgs, ViewState>
    {
        private readonly IAppLifetimeService appLifetimeService;
        private readonly IAnalyticsService analyticsService;
        private readonly ISettingsService settingsService;
        private readonly IDispatcherService dispatcherService;
        private readonly INetworkInformationService networkInformationService;
        private readonly IUserInteractionService userInteractionService;
        private readonly IViewDescriptorFactory viewDescriptorFactory;
        private readonly INavigationService navigationService;
        private readonly IAuthenticationService authenticationService;
        private readonly IDataService dataService;
        private readonly IPushNotificationService pushNotificationService;
        private readonly IPlatformTaskService platformTaskService;
        /// <summary>
        /// Cached result of pushNotificationService.GetIsEnabledAsync. It is refreshed on
        /// initialization, on app resume and on every busy-status change, because nothing else
        /// writes it.
        /// </summary>
        private bool isPushNotificationEnabled;

        public SettingsViewModel(
            IAppLifetimeService appLifetimeService,
            IAppStateService appStateService,
            ISettingsService settingsService,
            IDispatcherService dispatcherService,
            INetworkInformationService networkInformationService,
            IUserInteractionService userInteractionService,
            IViewDescriptorFactory viewDescriptorFactory,
            INavigationService navigationService,
            IAuthenticationService authenticationService,
            IDataService dataService,
            IPushNotificationService pushNotificationService,
            IPlatformTaskService platformTaskService,
            IScreenOrientationService screenOrientationService,
            IAnalyticsService analyticsService,
            BusyViewModel busyViewModel,
            NavigationViewModel navigationViewModel)
            : base(appLifetimeService, appStateService)
        {
            this.appLifetimeService = appLifetimeService;
            // The three event subscriptions made here keep this instance referenced by the
            // services until OnDisposing removes them, so the view model must be disposed to be
            // released.
            this.appLifetimeService.ApplicationResuming += OnAppLifetimeServiceApplicationResuming;
            this.settingsService = settingsService;
            this.dispatcherService = dispatcherService;
            this.networkInformationService = networkInformationService;
            this.networkInformationService.ConnectionChanged += OnNetworkInformationServiceConnectionChanged;
            this.userInteractionService = userInteractionService;
            this.viewDescriptorFactory = viewDescriptorFactory;
            this.navigationService = navigationService;
            this.authenticationService = authenticationService;
            this.dataService = dataService;
            this.authenticationService.StatusChanged += OnAuthenticationServiceStatusChanged;
            this.analyticsService = analyticsService;
            this.pushNotificationService = pushNotificationService;
            this.platformTaskService = platformTaskService;
            BusyViewModel = busyViewModel;
            NavigationViewModel = navigationViewModel;

            Title = LocalizedResources.SettingsView_Title;

            // Read once at construction, so the side-menu option stays shown or hidden for the
            // life of this instance.
            IsHideSideMenuInLandscapeVisible = screenOrientationService.CanSupportSideMenu;

            OpenAppSystemSettingsCommand = new Command(
                async () => await this.platformTaskService.OpenAppSystemSettingsAsync());

            // The argument is the new desired value. The toggle is disabled while BusyViewModel is
            // loading, so a second save cannot start while one is running.
            HideSideMenuInLandscapeCommand = new Command<bool>(
                async (bool isEnabled) => await ConfigureSideMenuAsync(isEnabled),
                (bool isEnabled) => !BusyViewModel.IsLoading);

            // Changing the site URL and clearing data share one flow: both confirm with the user
            // and then go to the app-reset view. Only the popup type differs.
            ChangeSiteUrlCommand = new Command(
                async () => await ClearDataAsync(PopupAlertType.ChangeSiteUrl));

            // Can-execute reads dataService.IsBusy, but it is re-queried only when the busy status
            // or the authentication status changes here.
            RefreshDataCommand = new Command(
                async () => await RefreshDataAsync(),
                () => !this.dataService.IsBusy);

            ChangePasswordCommand = new Command(async () => await GoToPasswordChangeAsync());

            ClearDataCommand = new Command(async () => await ClearDataAsync(PopupAlertType.ClearData));

            MobileSiteCommand = new Command(async () => await OpenMobileSiteAsync());

            AboutCommand = new Command(async () => await GoToAboutAsync());

            // Assignment replaces any callback already set on the BusyViewModel. Each busy change
            // re-evaluates the two gated commands and re-reads the push-notification flag without
            // awaiting it.
            BusyViewModel.OnStatusChanged = () =>
            {
                HideSideMenuInLandscapeCommand?.RaiseCanExecuteChanged();
                RefreshDataCommand?.RaiseCanExecuteChanged();
                UpdateIsPushNotificationEnabledAsync().Forget();
            };
        }

        public BusyViewModel BusyViewModel { get; }

        public NavigationViewModel NavigationViewModel { get; }

        public Command OpenAppSystemSettingsCommand { get; }

        public Command<bool> HideSideMenuInLandscapeCommand { get; }

        public Command ChangeSiteUrlCommand { get; }

        public Command RefreshDataCommand { get; }

        public Command ChangePasswordCommand { get; }

        public Command ClearDataCommand { get; }

        public Command MobileSiteCommand { get; }

        public Command AboutCommand { get; }

        public bool IsAuthenticated
        {
            get => authenticationService.IsAuthenticated;
        }

        public string ConnectionStatus
        {
            // Recomputed on every read. The view learns of changes only through the
            // ConnectionChanged handler at the end of the class.
            get => networkInformationService.IsOnline ? LocalizedResources.SettingsView_OnlineLabel : LocalizedResources.SettingsView_OfflineLabel;
        }

        public string BaseUrl
        {
            get => settingsService.AppSettings.BaseUrl;
        }

        public bool IsPushNotificationEnabled
        {
            get => isPushNotificationEnabled;
            set => Set(nameof(IsPushNotificationEnabled), ref isPushNotificationEnabled, value);
        }

        public bool HideSideMenuInLandscape
        {
            get => settingsService.AppSettings.HideSideMenuInLandscape;
        }

        public bool IsHideSideMenuInLandscapeVisible { get; }

        public bool IsChangePasswordVisible
        {
            // Shown only for signed-in users whose auth type is Internal. It has no setter, so the
            // StatusChanged handler raises its change notification.
            get => IsAuthenticated && settingsService.AppSettings.AuthType == AuthType.Internal;
        }

        public IObservableManagedAppConfig ManagedAppConfig
        {
            get => settingsService.ManagedAppConfig;
        }

        public bool CanChangeSiteUrl
        {
            // True when managed config is off, or when it is on and allows editing the server URL.
            // For example, IsMdmEnabled true with EnableMdmServerUrlEditing false gives false.
            get => !settingsService.ManagedAppConfig.IsMdmEnabled || settingsService.ManagedAppConfig.EnableMdmServerUrlEditing;
        }

        public bool CanDownloadAttachments
        {
            get => settingsService.CanDownloadAttachments();
        }

        public bool CanStoreAttachments
        {
            get => settingsService.CanStoreAttachments();
        }

        public bool CanCollectAnalytics
        {
            get => !settingsService.AppSettings.DisableAnalytics;
        }

        public string DownloadAttachmentsRestrictionMessage
        {
            // Null unless the status is one of the two administrator-disabled values, so the view
            // then has no message to show.
            get => AttachmentConfigurationStatusToString(settingsService.DownloadAttachmentsStatus());
        }

        public string StoreAttachmentsRestrictionMessage
        {
            get => AttachmentConfigurationStatusToString(settingsService.StoreAttachmentsStatus());
        }

        protected override async Task OnInitializeAsync()
        {
            // First read of the push flag. Later reads come from
            // UpdateIsPushNotificationEnabledAsync.
            IsPushNotificationEnabled = await pushNotificationService.GetIsEnabledAsync();
        }

        protected override void OnDisposing()
        {
            // Removes the three handlers added in the constructor and disposes the injected
            // BusyViewModel.
            appLifetimeService.ApplicationResuming -= OnAppLifetimeServiceApplicationResuming;
            authenticationService.StatusChanged -= OnAuthenticationServiceStatusChanged;
            networkInformationService.ConnectionChanged -= OnNetworkInformationServiceConnectionChanged;
            BusyViewModel?.Dispose();
        }

        /// <summary>
        /// Maps the two administrator-disabled statuses to their messages. Every other status
        /// yields null.
        /// </summary>
        private static string AttachmentConfigurationStatusToString(AttachmentConfigurationStatus status)
        {
            switch (status)
            {
                case AttachmentConfigurationStatus.DisabledViaMdm:
                    return LocalizedResources.View_SetByAdministratorViaMdmMessage;
                case AttachmentConfigurationStatus.DisabledViaApi:
                    return LocalizedResources.View_SetByAdministratorViaApiMessage;
            }

            return null;
        }

        private async Task UpdateIsPushNotificationEnabledAsync()
        {
            IsPushNotificationEnabled = await pushNotificationService.GetIsEnabledAsync();
        }

        private Task RefreshDataAsync()
        {
            // The check starts without being awaited. The command therefore returns at once, and
            // the analytics event is logged whatever the check's outcome.
            dataService.CheckNewDataAsync().Forget();

            analyticsService.LogEvent(new RefreshData("Settings Page"));

            // An already completed task, since nothing in this method is awaited.
            return Task.FromResult<object>(null);
        }

        private async Task ConfigureSideMenuAsync(bool isEnabled)
        {
            // Does nothing when the requested value already matches the stored one, so no busy
            // state is entered and no save happens.
            if (settingsService.AppSettings.HideSideMenuInLandscape.Equals(isEnabled))
            {
                return;
            }

            try
            {
                // When StartLoadingAsync returns false, the setting is neither changed nor saved.
                // FinishLoading in the finally block runs either way.
                if (await BusyViewModel.StartLoadingAsync())
                {
                    // The in-memory setting changes before the save. If SaveAppSettingsAsync
                    // throws, AppSettings keeps the new value, but the loading state still ends.
                    settingsService.AppSettings.HideSideMenuInLandscape = isEnabled;

                    await settingsService.SaveAppSettingsAsync();
                }
            }
            finally
            {
                BusyViewModel.FinishLoading();
            }
        }

        private async Task ClearDataAsync(PopupAlertType popupAlertType)
        {
            // Signed-in users are told that the reset will also sign them out.
            string message = authenticationService.IsAuthenticated
                ? LocalizedResources.UserInteractionService_ClearDataAndSignOutMessage
                : LocalizedResources.UserInteractionService_ClearDataMessage;

            bool isConfirmed = await userInteractionService.DisplayPopupConfirmationAsync(popupAlertType, message);
            if (!isConfirmed)
            {
                return;
            }

            // This method only confirms and navigates. The reset itself belongs to the app-reset
            // view.
            IViewDescriptor viewDescriptor = viewDescriptorFactory.GetAppResetViewDescriptor();

            await navigationService.NavigateAndClearAsync(viewDescriptor);
        }

        private async Task GoToPasswordChangeAsync()
        {
            await navigationService.NavigateAsync(viewDescriptorFactory.GetPasswordChangeViewDescriptor());
        }

        private async Task OpenMobileSiteAsync()
        {
            // Plain concatenation with no separator added, so BaseUrl and MobileWebSitePath must
            // agree on slashes. A BaseUrl ending in '/' followed by a path starting with '/' gives
            // a double slash.
            string url = settingsService.AppSettings.BaseUrl + settingsService.AppConfiguration.MobileWebSitePath;
            await platformTaskService.OpenWebBrowserAsync(url);

            // Logged after the browser call returns. If that call throws, no event is logged.
            analyticsService.LogEvent(new OpenMobileSite());
        }

        private async Task GoToAboutAsync()
        {
            await navigationService.NavigateAsync(viewDescriptorFactory.GetAboutViewDescriptor());
        }

        private void OnAppLifetimeServiceApplicationResuming(object sender, EventArgs e)
        {
            // Started without awaiting, so the resume handler returns at once.
            UpdateIsPushNotificationEnabledAsync().Forget();
        }

        private void OnAuthenticationServiceStatusChanged(object sender, AuthenticationServiceStatusChangedEventArgs e)
        {
            // Authentication changes alter IsChangePasswordVisible, which has no setter to raise
            // its own notification.
            RaisePropertyChanged(nameof(IsChangePasswordVisible));
            RefreshDataCommand.RaiseCanExecuteChanged();
        }

        private void OnNetworkInformationServiceConnectionChanged(object sender, NetworkInformationServiceConnectionChangedEventArgs e)
        {
            // The event may arrive off the main thread, so the notification goes through the
            // dispatcher before bindings re-read ConnectionStatus.
            dispatcherService.InvokeOnMainThread(() => RaisePropertyChanged(nameof(ConnectionStatus)));
        }
    }
}
