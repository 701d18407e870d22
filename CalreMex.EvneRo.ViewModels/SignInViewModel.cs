/*
 * Drives the sign-in screen. It holds the typed username and password and decides whether
 * biometric sign-in is offered. Its sign-in flow may ask for privacy-notice consent,
 * authenticates, then either goes home or requires a new password. The username is restored from
 * saved view state, or otherwise chosen by GetUserName from the stored and managed-config
 * usernames. Password and biometric sign-in both run SignInAsync inside BusyViewModel's
 * StartLoadingAsync/FinishLoading pair. The busy callback re-evaluates every gated command and
 * CanEditUsername.
 */
using System;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.ViewModels
{
    public class SignInViewModel : ViewModel<ViewArgs, SignInViewState>
    {
        private readonly ISettingsService settingsService;
        private readonly IAuthenticationService authenticationService;
        private readonly IViewDescriptorFactory viewDescriptorFactory;
        private readonly INavigationService navigationService;
        private readonly IUserInteractionService userInteractionService;
        private readonly IPlatformTaskService platformTaskService;
        private readonly IBiometricAuthenticationService biometricAuthenticationService;

        private string username;
        private string password;

        public SignInViewModel(
            IAppLifetimeService appLifetimeService,
            IAppStateService appStateService,
            IViewDescriptorFactory viewDescriptorFactory,
            INavigationService navigationService,
            ISettingsService settingsService,
            IAuthenticationService authenticationService,
            IUserInteractionService userInteractionService,
            IPlatformTaskService platformTaskService,
            IBiometricAuthenticationService biometricAuthenticationService,
            BusyViewModel busyViewModel,
            MenuViewModel menuViewModel)
            : base(appLifetimeService, appStateService)
        {
            this.settingsService = settingsService;
            this.authenticationService = authenticationService;
            this.viewDescriptorFactory = viewDescriptorFactory;
            this.navigationService = navigationService;
            this.userInteractionService = userInteractionService;
            this.platformTaskService = platformTaskService;
            this.biometricAuthenticationService = biometricAuthenticationService;
            BusyViewModel = busyViewModel;
            MenuViewModel = menuViewModel;

            Title = LocalizedResources.SignInView_Title;

            SignInCommand = new Command(async () => await SignInAsync(Username, Password), () => CanSignIn);

            ForgotPasswordCommand = new Command(async () => await GoToRecoverPasswordAsync(), () => !BusyViewModel.IsBusy);

            MobileSiteCommand = new Command(async () => await OpenMobileSiteAsync());

            PrivacyNoticeCommand = new Command(async () => await OpenPrivacyNoticeAsync());

            BiometricSignInCommand = new Command(async () => await BiometricSignInAsync(), () => !BusyViewModel.IsBusy);

            // Replaces any callback already set on the BusyViewModel. CanEditUsername is raised
            // here because it reads BusyViewModel.IsLoading.
            BusyViewModel.OnStatusChanged = () =>
            {
                SignInCommand?.RaiseCanExecuteChanged();
                ForgotPasswordCommand?.RaiseCanExecuteChanged();
                BiometricSignInCommand?.RaiseCanExecuteChanged();
                RaisePropertyChanged(nameof(CanEditUsername));
            };
        }

        public BusyViewModel BusyViewModel { get; }

        public MenuViewModel MenuViewModel { get; }

        public Command SignInCommand { get; }

        public Command ForgotPasswordCommand { get; }

        public Command MobileSiteCommand { get; }

        public Command PrivacyNoticeCommand { get; }

        public Command BiometricSignInCommand { get; }

        public string Username
        {
            get => username;
            set
            {
                // A changed username can change biometric eligibility, which compares it with the
                // stored username, and therefore the button label.
                if (!Set(nameof(Username), ref username, value))
                {
                    return;
                }

                SignInCommand?.RaiseCanExecuteChanged();
                RaisePropertyChanged(nameof(CanSignInBiometric));
                RaisePropertyChanged(nameof(SignInButtonLabel));
            }
        }

        /// <summary>
        /// Locked only when all three conditions hold: managed config is on, it supplies a
        /// non-blank username, and it disallows editing.
        /// </summary>
        public bool IsUsernameLocked => settingsService.ManagedAppConfig.IsMdmEnabled &&
                                        !string.IsNullOrWhiteSpace(settingsService.ManagedAppConfig.Username) &&
                                        !settingsService.ManagedAppConfig.EnableMdmUsernameEditing;

        public bool CanEditUsername => !BusyViewModel.IsLoading && !IsUsernameLocked;

        public string Password
        {
            get => password;
            set
            {
                if (!Set(nameof(Password), ref password, value))
                {
                    return;
                }

                SignInCommand?.RaiseCanExecuteChanged();
            }
        }

        public bool IsPrivacyNoticeEnabled => settingsService.AppSettings.IsGdprEnabled;

        /// <summary>
        /// Uses the with-password label while biometric sign-in is offered, and the plain label
        /// otherwise.
        /// </summary>
        public string SignInButtonLabel => CanSignInBiometric ? LocalizedResources.SignInView_SignInWithPasswordButtonLabel : LocalizedResources.SignInView_SignInButtonLabel;

        public BiometryAuthenticationType BiometryType => biometricAuthenticationService.BiometryType;

        /// <summary>
        /// Offered only on a supported device whose biometry is TouchId or FaceId. It also needs a
        /// securely stored password, a non-blank stored username, and a typed username equal to it
        /// ignoring case. For example, stored 'User1' with typed 'user1' qualifies, but typed
        /// 'user2' does not. Any other biometry type gives false.
        /// </summary>
        public bool CanSignInBiometric
        {
            get
            {
                if (!biometricAuthenticationService.IsSupported)
                {
                    return false;
                }

                switch (BiometryType)
                {
                    case BiometryAuthenticationType.TouchId:
                    case BiometryAuthenticationType.FaceId:
                        return settingsService.AppSettings.HasSecurePassword &&
                               !string.IsNullOrWhiteSpace(settingsService.AppSettings.Username) &&
                               string.Equals(Username, settingsService.AppSettings.Username, StringComparison.OrdinalIgnoreCase);
                }

                return false;
            }
        }

        /// <summary>
        /// Whitespace-only fields count as empty. Both values are trimmed later, in SignInAsync.
        /// </summary>
        private bool CanSignIn => !string.IsNullOrWhiteSpace(Username) && !string.IsNullOrWhiteSpace(Password) && !BusyViewModel.IsBusy;

        /// <summary>
        /// Chooses the initial username. With no provisioned name, the previous one is used. With a
        /// provisioned name and editing off, the provisioned one wins. With editing on, the
        /// previous one wins unless it is blank. For example, previous ' u1 ' and provisioned 'u2'
        /// give 'u1' with editing on and 'u2' with editing off. Results are trimmed, and a null
        /// previous name with no provisioned name returns null.
        /// </summary>
        internal static string GetUserName(string previousUsername, string provisionedUsername, bool isEditingEnabled)
        {
            if (string.IsNullOrWhiteSpace(provisionedUsername))
            {
                return previousUsername?.Trim();
            }

            if (!isEditingEnabled)
            {
                return provisionedUsername.Trim();
            }

            return string.IsNullOrWhiteSpace(previousUsername) ? provisionedUsername.Trim() : previousUsername.Trim();
        }

        protected override async Task OnInitializeAsync()
        {
            SignInViewState viewState = await GetViewStateAsync();

            // Restoring from saved state keeps the typed username and skips both the defaulting
            // and the automatic biometric attempt below.
            if (viewState != null)
            {
                Username = viewState.Username;
                return;
            }

            await Task.Delay(TimeSpan.FromSeconds(0.5));

            Username = GetUserName(settingsService.AppSettings.Username, settingsService.ManagedAppConfig.Username, settingsService.ManagedAppConfig.EnableMdmUsernameEditing);

            // Raised explicitly because the Username setter notifies only when its value changes.
            // If the chosen name equals the current one, these properties would otherwise not be
            // re-read.
            RaisePropertyChanged(nameof(CanSignInBiometric));
            RaisePropertyChanged(nameof(SignInButtonLabel));

            // Biometric sign-in starts on its own only on a first sign-in, and only when it is
            // already available.
            if (authenticationService.IsFirstSignIn && CanSignInBiometric)
            {
                await Task.Delay(TimeSpan.FromSeconds(0.5));
                await BiometricSignInAsync();
            }
        }

        protected override SignInViewState OnSaveViewState()
        {
            // Only the username is kept. The password is never put into saved state.
            return new SignInViewState { Username = Username };
        }

        protected override void OnDisposing()
        {
            BusyViewModel?.Dispose();
        }

        private async Task BiometricSignInAsync()
        {
            // Pairs the typed Username with the password returned by the biometric service and
            // then runs the normal sign-in flow.
            await SignInAsync(Username, biometricAuthenticationService.GetPassword());
        }

        private async Task SignInAsync(string username, string password)
        {
            try
            {
                // When StartLoadingAsync returns false, the whole flow is skipped. FinishLoading
                // runs either way.
                if (await BusyViewModel.StartLoadingAsync())
                {
                    // With privacy-notice mode on, consent is asked on every attempt. Declining
                    // shows an alert and ends the attempt before any credentials are sent.
                    if (settingsService.AppSettings.IsGdprEnabled)
                    {
                        bool isConfirmed = await userInteractionService.DisplayPopupConfirmationAsync(PopupAlertType.PrivacyNoticeConfirmation);
                        if (!isConfirmed)
                        {
                            await userInteractionService.DisplayPopupAlertAsync(PopupAlertType.PrivacyNoticeNotAccepted);
                            return;
                        }
                    }

                    // Both values are trimmed, so spaces around the typed password are dropped
                    // too.
                    bool isAuthenticated = await authenticationService.AuthenticateInternallyAsync(username?.Trim(), password?.Trim());
                    if (!isAuthenticated)
                    {
                        // After a failed attempt, biometric eligibility and the button label are
                        // re-read from the services.
                        RaisePropertyChanged(nameof(CanSignInBiometric));
                        RaisePropertyChanged(nameof(SignInButtonLabel));
                        return;
                    }

                    // Users flagged HasOwnPassword are redirected home. All others must set a new
                    // password first.
                    if (settingsService.AppSettings.HasOwnPassword)
                    {
                        IViewDescriptor viewDescriptor = viewDescriptorFactory.GetHomeViewDescriptor();

                        await navigationService.RedirectAsync(viewDescriptor);

                        return;
                    }

                    await userInteractionService.DisplayPopupAlertAsync(PopupAlertType.SetNewPassword);

                    // The password that signed in (typed or kept by the biometric service) is
                    // passed as the old password, before the typed one is cleared below.
                    await navigationService.NavigateAsync(viewDescriptorFactory.GetPasswordSetViewDescriptor(new PasswordSetViewArgs { OldPassword = password }));

                    // Only the typed field is cleared. The password held by the biometric service
                    // is not touched here.
                    Password = null;
                }
            }
            finally
            {
                BusyViewModel.FinishLoading();
            }
        }

        private async Task GoToRecoverPasswordAsync()
        {
            await navigationService.NavigateAsync(viewDescriptorFactory.GetPasswordRecoveryViewDescriptor());
        }

        private async Task OpenMobileSiteAsync()
        {
            string url = settingsService.AppSettings.BaseUrl + settingsService.AppConfiguration.MobileWebSitePath;
            await platformTaskService.OpenWebBrowserAsync(url);
        }

        private async Task OpenPrivacyNoticeAsync()
        {
            // Same concatenation as the mobile-site link, using the privacy-notice path, with no
            // separator added.
            string url = settingsService.AppSettings.BaseUrl + settingsService.AppConfiguration.PrivacyNoticePath;
            await platformTaskService.OpenWebBrowserAsync(url);
        }
    }
}
