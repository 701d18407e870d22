using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.ViewModels
{
    /// <summary>
    /// Allows the user to change their password.
    /// </summary>
    public class PasswordChangeViewModel : ViewModel<ViewArgs, ViewState>
    {
        /// <summary>
        /// Authentication service to allow the user to be authenticated.
        /// </summary>
        private readonly IAuthenticationService authenticationService;

        // <summary>
        // View Descriptor service to get view descriptors for other views.
        // </summary>
        private readonly IViewDescriptorFactory viewDescriptorFactory;

        /// <summary>
        /// Navigation service to navigate to or from views.
        /// </summary>
        private readonly INavigationService navigationService;

        /// <summary>
        /// Backing field for the <see cref="OldPassword"/> property.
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
        /// Creates a new instance of <see cref="PasswordChangeViewModel"/>.
        /// </summary>
        /// <param name="appLifetimeService">Allows the app's current lifetime state to be determined.</param>
        /// <param name="appStateService">Allows the state of the app to be observed.</param>
        /// <param name="authenticationService">Authentication service to allow the user to be authenticated.</param>
        /// <param name="viewDescriptorFactory">View Descriptor service to get view descriptors for other views.</param>
        /// <param name="navigationService">Navigation service to navigate to or from views.</param>
        /// <param name="busyViewModel">View model used for informing user device is busy.</param>
        /// <param name="navigationViewModel">View model for the bread crumbs.</param>
        public PasswordChangeViewModel(IAppLifetimeService appLifetimeService, IAppStateService appStateService, 
            IAuthenticationService authenticationService, IViewDescriptorFactory viewDescriptorFactory, 
            INavigationService navigationService, BusyViewModel busyViewModel, NavigationViewModel navigationViewModel) 
            : base(appLifetimeService, appStateService)
        {
            this.authenticationService = authenticationService;
            this.viewDescriptorFactory = viewDescriptorFactory;
            this.navigationService = navigationService;   

            this.BusyViewModel = busyViewModel;
            this.NavigationViewModel = navigationViewModel;

            this.Title = LocalizedResources.PasswordChangeView_Title;

            // The command is created before OnStatusChanged is wired below, so the
            // null-conditional calls there only guard against the handler firing during
            // construction.
            this.ChangePasswordCommand = new Command(async () => await this.ChangePasswordAsync(), this.CanChangePassword);
            this.ForgotPasswordCommand = new Command(async () => await this.GoToRecoverPasswordAsync(), 
                () => !this.BusyViewModel.IsLoading);

            // Busy changes are the only signal that re-evaluates both commands apart from the
            // password setters; without this handler the buttons would keep the enabled state they
            // had when loading began.
            this.BusyViewModel.OnStatusChanged = () =>
            {
                this.ChangePasswordCommand?.RaiseCanExecuteChanged();
                this.ForgotPasswordCommand?.RaiseCanExecuteChanged();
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
        /// Change password command.
        /// </summary>
        public Command ChangePasswordCommand { get; }

        /// <summary>
        /// Navigates to the forgot password view.
        /// </summary>
        public Command ForgotPasswordCommand { get; }

        /// <summary>
        /// The user's current password.
        /// </summary>
        public string OldPassword
        {
            get => this.oldPassword;
            set
            {
                // Set returns false when the value is unchanged, so the command is re-evaluated
                // only on a real change.
                if (!Set(nameof(this.OldPassword), ref this.oldPassword, value)) return;

                // Each field edit re-evaluates CanChangePassword, which needs all three fields
                // non-blank.
                this.ChangePasswordCommand?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The new password.
        /// </summary>
        public string NewPassword
        {
            get => this.newPassword;
            set
            {
                if (!Set(nameof(this.NewPassword), ref this.newPassword, value)) return;

                this.ChangePasswordCommand?.RaiseCanExecuteChanged();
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

                this.ChangePasswordCommand?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Cleans up any resources when the view model is being disposed.
        /// </summary>
        protected override void OnDisposing()
        {
            // This view model disposes the BusyViewModel it was handed, so that instance must not
            // be shared with a view model that outlives this one.
            this.BusyViewModel?.Dispose();
        }

        /// <summary>
        /// Indicates whether or not the password can be changed.
        /// </summary>
        private bool CanChangePassword() => !string.IsNullOrWhiteSpace(this.OldPassword) 
            && !string.IsNullOrWhiteSpace(this.NewPassword) 
            && !string.IsNullOrWhiteSpace(this.ConfirmedPassword) 
            && !this.BusyViewModel.IsBusy;

        /// <summary>
        /// Calls the authentication service to change the password and navigates back on success.
        /// </summary>
        private async Task ChangePasswordAsync()
        {
            // FinishLoading runs in finally even when StartLoadingAsync returned false, so it must
            // tolerate being called without a matching successful start.
            try
            {
                // A false result means loading could not start, and the change is skipped
                // entirely.
                if (!await this.BusyViewModel.StartLoadingAsync(true)) return;

                // The values are trimmed, so "abc " and "abc" are sent the same; CanChangePassword
                // has already ruled out null and blank text. The final false marks this as a
                // change by the user rather than a forced set.
                var isSuccessful = await this.authenticationService.ChangePasswordAsync(
                    this.OldPassword.Trim(), this.NewPassword.Trim(), this.ConfirmedPassword.Trim(), false);
                // On failure the user stays on the view with the entered values kept; reporting
                // the failure is left to the service.
                if (!isSuccessful) return;

                await this.navigationService.GoBackAsync(true);
            }
            finally
            {
                this.BusyViewModel.FinishLoading();
            }
        }

        /// <summary>
        /// Redirects to the password recovery view.
        /// </summary>
        private async Task GoToRecoverPasswordAsync()
        {
            // The recovery view is reached by redirect rather than by going back.
            await this.navigationService.RedirectAsync(this.viewDescriptorFactory.GetPasswordRecoveryViewDescriptor());
        }
    }
}
