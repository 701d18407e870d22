using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.ViewModels
{
    /// <summary>
    /// Connects to the server address set by device management, which the user may not edit; a
    /// site connected before is cleared first. The status line tells each step.
    /// </summary>
    public class MdmConnectViewModel : ViewModel<ViewArgs, ViewState>
    {
        private readonly ISettingsService settingsService;
        private readonly IAuthenticationService authenticationService;
        private readonly IDataService dataService;
        private readonly IMessagingService messagingService;
        private readonly IViewDescriptorFactory viewDescriptorFactory;
        private readonly INavigationService navigationService;

        private string status;
        private string url;

        public MdmConnectViewModel(
            IAppLifetimeService appLifetimeService,
            IAppStateService appStateService,
            ISettingsService settingsService,
            IAuthenticationService authenticationService,
            IDataService dataService,
            IMessagingService messagingService,
            IViewDescriptorFactory viewDescriptorFactory,
            INavigationService navigationService,
            BusyViewModel busyViewModel)
            : base(appLifetimeService, appStateService)
        {
            this.settingsService = settingsService;
            this.authenticationService = authenticationService;
            this.dataService = dataService;
            this.messagingService = messagingService;
            this.viewDescriptorFactory = viewDescriptorFactory;
            this.navigationService = navigationService;
            BusyViewModel = busyViewModel;

            Title = LocalizedResources.MdmConnectView_Title;

            TryAgainCommand = new Command(async () => await ConnectAsync(), () => !BusyViewModel.IsLoading);

            BusyViewModel.OnStatusChanged = () =>
            {
                TryAgainCommand?.RaiseCanExecuteChanged();
            };
        }

        public BusyViewModel BusyViewModel { get; }

        public Command TryAgainCommand { get; }

        public string Status
        {
            get => status;
            set => Set(nameof(Status), ref status, value);
        }

        public string Url
        {
            get => url;
            set => Set(nameof(Url), ref url, value);
        }

        /// <summary>
        /// The connection starts as soon as the view initializes.
        /// </summary>
        protected override async Task OnInitializeAsync()
        {
            await ConnectAsync();
        }

        protected override void OnDisposing()
        {
            BusyViewModel?.Dispose();
        }

        private async Task ConnectAsync()
        {
            try
            {
                if (!await BusyViewModel.StartLoadingAsync())
                {
                    return;
                }

                // Read again on each attempt, since the managed configuration can change while
                // this screen is shown.
                Url = settingsService.ManagedAppConfig.ServerUrl?.Trim();

                // A site connected before leaves its data, messages and sign-in behind; they must
                // not be shown under the managed site.
                if (!string.IsNullOrWhiteSpace(settingsService.AppSettings.BaseUrl))
                {
                    Status = LocalizedResources.MdmConnectView_ClearingExistingDataMessage;

                    await dataService.ClearDataAsync();
                    await messagingService.ClearCachedDataAsync();
                    await settingsService.ResetAppSettingsAsync();
                }

                Status = LocalizedResources.MdmConnectView_ConnectingToMessage;

                bool isConnected = await authenticationService.ConnectToSiteAsync(Url, true);
                if (!isConnected)
                {
                    // The user stays here and can try again.
                    Status = LocalizedResources.MdmConnectView_UnableToConnectAtMessage;
                    return;
                }

                Status = LocalizedResources.MdmConnectView_ConnectedToMessage;

                await navigationService.RedirectAsync(viewDescriptorFactory.GetDefaultViewDescriptor());
            }
            finally
            {
                BusyViewModel.FinishLoading();
            }
        }
    }
}
