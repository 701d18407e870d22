using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.ViewModels
{
    /// <summary>
    /// Allows the user to set a new password.
    /// </summary>
    public class PasswordSetViewModel : ViewModel<PasswordSetViewArgs, ViewState>
    {
        /// <summary>
        /// Authentication service to allow the user to be authenticated.
        /// </summary>
        private readonly IAuthenticationService authenticationService;

        /// <summary>
        /// View Descriptor service to get view descriptors for other views.
        /// </summary>
        private readonly IViewDescriptorFactory viewDescriptorFactory;

        /// <summary>
        /// Navigation service to navigate to or from views.
        /// </summary>
        private readonly INavigationService navigationService;

        /// <summary>
        /// Settings service to read the app settings.
        /// </summary>
        private readonly ISettingsService settingsService;

        /// <summary>
        /// The current password passed in by the view arguments.
        /// </summary>
        private string oldPassword;

        /// <summary>
        /// Backing field for the <see cref="NewPassword"/> property.
        /// </summary>
        private string newPassword;

        /// <summary>
        /// Backing field for the <see cref="ConfirmedPassword"/> property.
        /// </summary>
        private string confirmedPassword;

        /// <summary>
        /// Creates a new instance of <see cref="PasswordSetViewModel"/>.
        /// </summary>
        /// <param name="appLifetimeService">Allows the app's current lifetime state to be determined.</param>
        /// <param name="appStateService">Allows the state of the app to be observed.</param>
        /// <param name="authenticationService">Authentication service to allow the user to be authenticated.</param>
        /// <param name="viewDescriptorFactory">View Descriptor service to get view descriptors for other views.</param>
        /// <param name="navigationService">Navigation service to navigate to or from views.</param>
        /// <param name="settingsService">Settings service to read the app settings.</param>
        /// <param name="busyViewModel">View model used for informing user device is busy.</param>
        /// <param name="navigationViewModel">View model for the bread crumbs.</param>
        public PasswordSetViewModel(IAppLifetimeService appLifetimeService, IAppStateService appStateService,
            IAuthenticationService authenticationService, IViewDescriptorFactory viewDescriptorFactory,
            INavigationService navigationService, ISettingsService settingsService,
            BusyViewModel busyViewModel, NavigationViewModel navigationViewModel)
            : base(appLifetimeService, appStateService)
        {
            this.authenticationService = authenticationService;
            this.viewDescriptorFactory = viewDescriptorFactory;
            this.navigationService = navigationService;
            this.settingsService = settingsService;

            this.BusyViewModel = busyViewModel;
            this.NavigationViewModel = navigationViewModel;

            this.Title = LocalizedResources.PasswordSetView_Title;

            this.SetPasswordCommand = new Command(async () => await this.SetPasswordAsync(), this.CanSetPassword);

            this.BusyViewModel.OnStatusChanged = () =>
            {
                this.SetPasswordCommand?.RaiseCanExecuteChanged();
            };
        }

        /// <summary>
        /// View model used for informing user device is busy.
        /// </summary>
        public BusyViewModel BusyViewModel { get; }
        /// <summary>
        /// View model for the navigation bar.
        /// </summary>
        public NavigationViewModel NavigationViewModel { get; }

        /// <summary>
        /// Set password command.
        /// </summary>
        public Command SetPasswordCommand { get; }

        /// <summary>
        /// The new password.
        /// </summary>
        public string NewPassword
        {
            get => this.newPassword;
            set
            {
                if (!Set(nameof(this.NewPassword), ref this.newPassword, value)) return;

                this.SetPasswordCommand?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The confirmation of the new password.
        /// </summary>
        public string ConfirmedPassword
        {
            get => this.confirmedPassword;
            set
            {
                if (!Set(nameof(this.ConfirmedPassword), ref this.confirmedPassword, value)) return;

                this.SetPasswordCommand?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Loads the current password from the view arguments.
        /// </summary>
        /// <returns>Represents an asynchronous operation.</returns>
        protected override Task OnInitializeAsync()
        {
            // Trim turns "  " into an empty string, which DefaultIfEmpty then replaces; missing
            // view arguments leave the field null.
            this.oldPassword = this.ViewArgs?.OldPassword?.Trim().DefaultIfEmpty();
            // Nothing here is awaited, so an already completed task is returned.
            return Task.FromResult<object>(null);
        }

        /// <summary>
        /// Cleans up any resources when the view model is being disposed.
        /// </summary>
        protected override void OnDisposing()
        {
            this.BusyViewModel?.Dispose();
        }

        /// <summary>
        /// Indicates whether or not the password can be set.
        /// </summary>
        private bool CanSetPassword() => !string.IsNullOrWhiteSpace(this.NewPassword) 
            && !string.IsNullOrWhiteSpace(this.ConfirmedPassword) 
            && !this.BusyViewModel.IsLoading;

        /// <summary>
        /// Sets the new password, signs the user in with it and redirects to the home view.
        /// </summary>
        private async Task SetPasswordAsync()
        {
            try
            {
                // If loading cannot start, neither the change nor the sign-in is attempted.
                if (!await this.BusyViewModel.StartLoadingAsync(true)) return;

                // The old password may be null and is passed through as is; the final true marks
                // this as a forced set rather than a change by the user.
                var isSuccessful = await this.authenticationService.ChangePasswordAsync(
                    this.oldPassword?.Trim(), this.NewPassword?.Trim(), this.ConfirmedPassword?.Trim(), true);
                if (!isSuccessful) return;

                // The user name comes from the app settings and the password just set, so sign-in
                // can succeed only after the change above has gone through.
                var isAuthenticated = await this.authenticationService.AuthenticateInternallyAsync(
                    this.settingsService.AppSettings.Username?.Trim(), this.NewPassword?.Trim());
                if (!isAuthenticated)
                {
                    // If sign-in fails, the view goes back when there is a view to go back to, and
                    // otherwise simply stays where it is.
                    if (this.navigationService.CanGoBack)
                    {
                        await this.navigationService.GoBackAsync(true);
                    }
                    return;
                }

                // Only a successful change followed by a successful sign-in reaches the home view.
                await this.navigationService.RedirectAsync(this.viewDescriptorFactory.GetHomeViewDescriptor());
            }
            finally
            {
                this.BusyViewModel.FinishLoading();
            }
        }
    }
}
