/*
 * Shows the messages of one folder as a bound list, filled from the messaging service and
 * refreshed whenever the service's DataChanged stream emits a non-null message box.
 * OnInitializeAsync takes the folder type from the view args and then loads twice, first with
 * reload false and then with reload true, so whatever the service already holds is shown before
 * the reloaded folder replaces it. LoadDataAsync is the only code that fills Items, and it sets
 * the busy view model's loading status from the result. Refreshing through RefreshViewModel
 * reloads the whole message box rather than calling LoadDataAsync.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Analytics;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.ViewModels
{
    public class MessageFolderViewModel : ViewModel<MessageFolderViewArgs, ViewState>
    {
        private readonly IMessagingService messagingService;
        private readonly IDisposable onMessagingServiceDataChangedSubscription;
        /// <summary>
        /// Stays at its default until OnInitializeAsync copies it from the view args, and both the
        /// loads and ItemSelectedCommand read it.
        /// </summary>
        private MessageFolderType folderType;

        public MessageFolderViewModel(
            IAppLifetimeService appLifetimeService, 
            IAppStateService appStateService,
            IMessagingService messagingService, 
            IEntityActionService entityActionService, 
            IAnalyticsService analyticsService,
            NavigationViewModel navigationViewModel,
            BusyViewModel busyViewModel,
            RefreshViewModel refreshViewModel) 
            : base(appLifetimeService, appStateService)
        {
            // The subscription below captures the constructing thread's synchronization context,
            // so OnMessagingServiceDataChanged, and with it every change to Items, runs there;
            // SelectMany awaits each handler task inside the stream.
            this.messagingService = messagingService;
            // DataChanged may be null, leaving the subscription null; OnDisposing checks for that.
            onMessagingServiceDataChangedSubscription = this.messagingService.DataChanged
                ?.ObserveOn(SynchronizationContext.Current)
                .SelectMany(OnMessagingServiceDataChanged)
                .Subscribe();

            NavigationViewModel = navigationViewModel;
            BusyViewModel = busyViewModel;
            RefreshViewModel = refreshViewModel;
            // Refreshing reloads the message box only and leaves Items as they are; the list
            // changes only when LoadDataAsync runs.
            RefreshViewModel.LoadDataDelegate = async () => await messagingService.GetMessageBoxAsync(reload: true);

            Title = LocalizedResources.MessageFolderView_Title;
            // The lambda reads folderType when the command runs, so it uses the value set during
            // initialization.
            ItemSelectedCommand = new Command<Message>(async (message) => await entityActionService.OpenMessageAsync(folderType, message));

            analyticsService.LogEvent(new OpenNotificationsPage());
        }

        public ObservableCollection<Message> Items { get; } = new ObservableCollection<Message>();
        public NavigationViewModel NavigationViewModel { get; }
        public BusyViewModel BusyViewModel { get; }
        public RefreshViewModel RefreshViewModel { get; }
        public Command<Message> ItemSelectedCommand { get; }

        protected override async Task OnInitializeAsync()
        {
            folderType = ViewArgs.FolderType;
            await LoadDataAsync(false);
            await LoadDataAsync(true);
        }

        protected override void OnDisposing()
        {
            onMessagingServiceDataChangedSubscription?.Dispose();
            BusyViewModel?.Dispose();
        }

        private async Task LoadDataAsync(bool reload)
        {
            try
            {
                // Passes true only while the list is empty; on a false result the method returns
                // early, but the finally block still calls FinishLoading.
                if (!await BusyViewModel.StartLoadingAsync(!Items.Any()))
                {
                    return;
                }
            
                var messageFolder = await messagingService.GetMessageFolderAsync(folderType, reload);
                // A missing folder or message list counts as an empty list, which shows the DataNotAvailable
                // state.
                var items = messageFolder?.Messages?.ToList() ?? new List<Message>();
                // Updates the existing collection using Message.Comparer instead of assigning a
                // new one, so the bound ObservableCollection instance is kept.
                Items.Update(items, Message.Comparer);

                BusyViewModel.LoadingStatus = items.Any() ? LoadingStatus.DataAvailable : LoadingStatus.DataNotAvailable;
            }
            finally
            {
                BusyViewModel.FinishLoading();
            }
        }

        private async Task<Unit> OnMessagingServiceDataChanged(MessageBox messageBox)
        {
            // A null message box is ignored; returning Unit lets this method serve as the
            // SelectMany selector.
            if (messageBox != null)
            {
                await LoadDataAsync(false);
            }

            return Unit.Default;
        }
    }
}
