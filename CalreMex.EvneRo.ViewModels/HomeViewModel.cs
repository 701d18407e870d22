using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.ViewModels
{
    /// <summary>
    /// The first page after sign-in: lists the plans under the data service's root item and opens
    /// the one tapped.
    /// </summary>
    public class HomeViewModel : ViewModel<ViewArgs, ViewState>
    {
        private readonly IAuthenticationService authenticationService;
        private readonly IDataService dataService;
        private readonly IMessagingService messagingService;
        private readonly IDeepLinkService deepLinkService;

        /// <summary>
        /// The data service's fixed root (Id -1); the plans are its items, and a tapped plan's
        /// path starts here.
        /// </summary>
        private readonly DataItemPath dataItemPath = new DataItemPath
        {
            new DataItemRef { Type = DataItemType.Root, Id = -1, Name = LocalizedResources.HomeView_Title }
        };

        private IList<DataItem> items;

        public HomeViewModel(
            IAppLifetimeService appLifetimeService,
            IAppStateService appStateService,
            IAuthenticationService authenticationService,
            IDataService dataService,
            IMessagingService messagingService,
            IEntityActionService entityActionService,
            IDeepLinkService deepLinkService,
            MenuViewModel menuViewModel,
            BusyViewModel busyViewModel,
            RefreshViewModel refreshViewModel)
            : base(appLifetimeService, appStateService)
        {
            this.authenticationService = authenticationService;
            this.dataService = dataService;
            // Removed in OnDisposing.
            this.dataService.DataChanged += OnDataServiceDataChanged;
            this.messagingService = messagingService;
            this.deepLinkService = deepLinkService;

            MenuViewModel = menuViewModel;
            BusyViewModel = busyViewModel;

            RefreshViewModel = refreshViewModel;
            // Pull-to-refresh only asks for new data; the list reloads when DataChanged is raised.
            RefreshViewModel.LoadDataDelegate = async () => await this.dataService.CheckNewDataAsync();

            Title = LocalizedResources.HomeView_Title;

            ItemSelectedCommand = new Command<DataItem>(async dataItem => await entityActionService.OpenDataItemAsync(dataItem, dataItemPath));
        }

        public MenuViewModel MenuViewModel { get; }

        public BusyViewModel BusyViewModel { get; }

        public RefreshViewModel RefreshViewModel { get; }

        public Command<DataItem> ItemSelectedCommand { get; }

        public IList<DataItem> Items
        {
            get => items;
            set => Set(nameof(Items), ref items, value);
        }

        protected override async Task OnInitializeAsync()
        {
            // Loads the unread count for the menu badge; the box is fetched once and cached.
            messagingService.GetMessageBoxAsync().Forget();

            // Not awaited: a changed server or a failed check is handled by the service.
            authenticationService.ValidateUserAsync().Forget();

            await LoadDataAsync();

            // Set by the Android activity when the app was opened from a notification; it is
            // handled once.
            if (deepLinkService.IsScheduledToOpenNotifications)
            {
                deepLinkService.IsScheduledToOpenNotifications = false;
                await MenuViewModel.OpenNotificationsAsync();
            }
        }

        protected override void OnDisposing()
        {
            dataService.DataChanged -= OnDataServiceDataChanged;
            MenuViewModel?.Dispose();
            BusyViewModel?.Dispose();
        }

        private async Task LoadDataAsync()
        {
            try
            {
                if (!await BusyViewModel.StartLoadingAsync())
                {
                    return;
                }

                DataItem rootDataItem = await dataService.GetDataItemForPathAsync(dataItemPath);

                // A missing root or an empty list shows the no-plans message.
                if (rootDataItem?.Items != null && rootDataItem.Items.Any())
                {
                    Items = rootDataItem.Items;
                    BusyViewModel.LoadingStatus = LoadingStatus.DataAvailable;
                }
                else
                {
                    Items = new List<DataItem>();
                    BusyViewModel.LoadingStatus = LoadingStatus.DataNotAvailable;
                }
            }
            finally
            {
                BusyViewModel.FinishLoading();
            }
        }

        private async void OnDataServiceDataChanged(object sender, DataServiceDataChangedEventArgs e)
        {
            await LoadDataAsync();
        }
    }
}
