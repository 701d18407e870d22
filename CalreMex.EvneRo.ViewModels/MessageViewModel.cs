/*
 * Shows a single message from a folder and lets the user step to its previous and next neighbours
 * in that folder. The message id comes from saved view state when there is one, else from the view
 * args, and OnSaveViewState writes the current id back. LoadDataAsync fetches the folder without
 * reload and looks the message up by id, and SetMessage is the one place that sets Message, the
 * loading status, the tracked id and the sibling items. Stepping to a sibling marks it read and
 * then shows it, while each non-null DataChanged emission runs LoadDataAsync again.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.ViewModels
{
    public class MessageViewModel : ViewModel<MessageViewArgs, MessageViewState>
    {
        private readonly IMessagingService messagingService;
        private readonly IDisposable onMessagingServiceDataChangedSubscription;
        private MessageFolderType folderType;
        /// <summary>
        /// Id of the message on screen; it is saved to view state and used to find the message
        /// again after each load.
        /// </summary>
        private int messageId;
        /// <summary>
        /// The folder from the last load, which SetMessage searches for the shown message's
        /// neighbours.
        /// </summary>
        private MessageFolder messageFolder;
        private Message message;

        public MessageViewModel(
            IAppLifetimeService appLifetimeService,
            IAppStateService appStateService,
            IMessagingService messagingService,
            NavigationViewModel navigationViewModel,
            MessageSiblingNavigationViewModel siblingNavigationViewModel,
            BusyViewModel busyViewModel) 
            : base(appLifetimeService, appStateService)
        {
            this.messagingService = messagingService;
            // There is no ObserveOn here, so OnMessagingServiceDataChanged runs on whatever
            // context DataChanged emits on.
            onMessagingServiceDataChangedSubscription = this.messagingService.DataChanged
                ?.SelectMany(OnMessagingServiceDataChanged)
                .Subscribe();

            NavigationViewModel = navigationViewModel;
            SiblingNavigationViewModel = siblingNavigationViewModel;
            // Marks the chosen sibling as read before showing it, so if that call throws, the view
            // keeps the previous message.
            SiblingNavigationViewModel.ChangeDataItemAction = async (Message message) => await SetMessageAndMarkAsReadAsync(message);

            BusyViewModel = busyViewModel;

            Title = LocalizedResources.MessageView_Title;
        }

        public NavigationViewModel NavigationViewModel { get; }
        public MessageSiblingNavigationViewModel SiblingNavigationViewModel { get; }
        public BusyViewModel BusyViewModel { get; }

        public Message Message
        {
            get => message;
            set => Set(nameof(Message), ref message, value);
        }

        protected override async Task OnInitializeAsync()
        {
            folderType = ViewArgs.FolderType;

            var viewState = await GetViewStateAsync();
            // Saved state takes priority over the args: if the view opened with id 5 and the user
            // moved to sibling 7, restoring shows 7.
            messageId = viewState?.MessageId ?? ViewArgs.MessageId;

            await LoadDataAsync();
        }

        protected override MessageViewState OnSaveViewState() => new MessageViewState
        {
            MessageId = messageId
        };

        protected override void OnDisposing()
        {
            onMessagingServiceDataChangedSubscription?.Dispose();
            BusyViewModel?.Dispose();
        }

        private async Task LoadDataAsync()
        {
            try
            {
                // The busy indicator is only requested while no message is shown; a false result
                // skips the load.
                if (!await BusyViewModel.StartLoadingAsync(Message == null))
                {
                    return;
                }

                messageFolder = await messagingService.GetMessageFolderAsync(folderType, false);
                // Finds the message by id in the cached folder; an id that is no longer there
                // leaves Message null and shows DataNotAvailable.
                SetMessage(messageFolder?.Messages?.FirstOrDefault(x => x != null && x.Id == messageId));
            }
            finally
            {
                BusyViewModel.FinishLoading();
            }
        }

        private async Task SetMessageAndMarkAsReadAsync(Message message)
        {
            // Expects a non-null message, since its Id is read before anything else.
            await messagingService.SetMessageReadStatusAsync(message.Id, true);
            SetMessage(message);
        }

        private void SetMessage(Message message)
        {
            Message = message;
            BusyViewModel.LoadingStatus = Message == null ? LoadingStatus.DataNotAvailable : LoadingStatus.DataAvailable;

            // The navigation controls are shown whenever the folder has any messages, even when
            // the requested message was not found.
            var count = messageFolder?.Messages?.Count ?? 0;
            SiblingNavigationViewModel.HasSiblingNavigation = count > 0;

            // With no message the tracked id becomes 0, and that is the value saved to view state.
            messageId = message?.Id ?? 0;

            if (Message == null || messageFolder?.Messages == null || count == 0)
            {
                SiblingNavigationViewModel.PreviousDataItem = null;
                SiblingNavigationViewModel.NextDataItem = null;
                return;
            }
   
            // Neighbours come from the message's position in the folder: at index 0,
            // ElementAtOrDefault(-1) returns null, so there is no previous item; at the last
            // index, index + 1 is past the end and the next item is null.
            var index = messageFolder.Messages.IndexOf(message);
            SiblingNavigationViewModel.PreviousDataItem = messageFolder.Messages.ElementAtOrDefault(index - 1);
            SiblingNavigationViewModel.NextDataItem = messageFolder.Messages.ElementAtOrDefault(index + 1);
        }

        private async Task<Unit> OnMessagingServiceDataChanged(MessageBox messageBox)
        {
            if (messageBox != null)
            {
                await LoadDataAsync();
            }

            return Unit.Default;
        }
    }
}
