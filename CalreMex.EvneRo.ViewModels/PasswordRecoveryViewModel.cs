using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.ViewModels
{
    /// <summary>
    /// Allows the user to recover their password.
    /// </summary>
    public class PasswordRecoveryViewModel : ViewModel<ViewArgs, PasswordRecoveryViewState>
    {
        /// <summary>
        /// Authentication service to reset the password.
        /// </summary>
        private readonly IAuthenticationService authenticationService;

        /// <summary>
        /// Navigation service to navigate to or from views.
        /// </summary>
        private readonly INavigationService navigationService;

        /// <summary>
        /// Backing field for the <see cref="Username"/> property.
        /// </summary>
        private string username;

        /// <summary>
        /// Creates a new instance of <see cref="PasswordRecoveryViewModel"/>.
        /// </summary>
        /// <param name="appLifetimeService">Allows the app's current lifetime state to be determined.</param>
        /// <param name="appStateService">Allows the state of the app to be observed.</param>
        /// <param name="authenticationService">Authentication service to reset the password.</param>
        /// <param name="navigationService">Navigation service to navigate to or from views.</param>
        /// <param name="busyViewModel">View model used for informing user device is busy.</param>
        /// <param name="navigationViewModel">View model for the bread crumbs.</param>
        public PasswordRecoveryViewModel(IAppLifetimeService appLifetimeService, IAppStateService appStateService,
            IAuthenticationService authenticationService, INavigationService navigationService,
            BusyViewModel busyViewModel, NavigationViewModel navigationViewModel)
            : base(appLifetimeService, appStateService)
        {
            this.authenticationService = authenticationService;
            this.navigationService = navigationService;

            this.BusyViewModel = busyViewModel;
            this.NavigationViewModel = navigationViewModel;

            this.Title = LocalizedResources.PasswordRecoveryView_Title;

            // CanRecoverPassword checks IsLoading, so only the loading state, not any wider busy
            // state, disables recovery.
            this.RecoverPasswordCommand = new Command(async () => await this.RecoverPasswordAsync(), this.CanRecoverPassword);

            // Without this handler the command would keep its enabled state from before loading
            // started.
            this.BusyViewModel.OnStatusChanged = () =>
            {
                this.RecoverPasswordCommand?.RaiseCanExecuteChanged();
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
        /// Recover password command.
        /// </summary>
        public Command RecoverPasswordCommand { get; }

        /// <summary>
        /// The name of the user whose password is recovered.
        /// </summary>
        public string Username
        {
            get => this.username;
            set
            {
                // Only a real change of the user name re-evaluates the command.
                if (!Set(nameof(this.Username), ref this.username, value)) return;

                this.RecoverPasswordCommand?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Loads data from the view state to initialize the view model.
        /// </summary>
        /// <returns>Represents an asynchronous operation.</returns>
        protected override async Task OnInitializeAsync()
        {
            // A missing view state leaves Username unset, and the command stays disabled until a
            // name is typed.
            var viewState = await this.GetViewStateAsync();
            if (viewState != null)
            {
                // Assigning through the property also refreshes the command's enabled state.
                this.Username = viewState.Username;
            }
        }

        /// <summary>
        /// Saves the current state of the view.
        /// </summary>
        protected override PasswordRecoveryViewState OnSaveViewState() => new PasswordRecoveryViewState { Username = this.Username };

        /// <summary>
        /// Cleans up any resources when the view model is being disposed.
        /// </summary>
        protected override void OnDisposing()
        {
            // The injected BusyViewModel is disposed together with this view model.
            this.BusyViewModel?.Dispose();
        }

        /// <summary>
        /// Indicates whether or not the password can be recovered.
        /// </summary>
        private bool CanRecoverPassword() => !string.IsNullOrWhiteSpace(this.Username) && !this.BusyViewModel.IsLoading;

        /// <summary>
        /// Calls the authentication service to reset the password and navigates back on success.
        /// </summary>
        private async Task RecoverPasswordAsync()
        {
            try
            {
                // If loading cannot start, no reset request is sent.
                if (!await this.BusyViewModel.StartLoadingAsync(true)) return;

                // Surrounding spaces are removed, so " user " is sent as "user";
                // CanRecoverPassword guarantees a non-blank name here.
                var isRecovered = await this.authenticationService.ResetPasswordAsync(this.Username.Trim());
                // On failure the view stays open with the name kept.
                if (!isRecovered) return;

                await this.navigationService.GoBackAsync(true);
            }
            finally
            {
                this.BusyViewModel.FinishLoading();
            }
        }
    }
}
