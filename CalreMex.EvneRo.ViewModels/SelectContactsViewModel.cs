using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Analytics;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.ViewModels
{
    /// <summary>
    /// Allows the user to select the people to whom they want to send a notification about the appliance.
    /// </summary>
    public class SelectContactsViewModel : ViewModel<SelectContactsViewArgs, ViewState>
    {
        /// <summary>
        /// Data service to access data item, including setting warning flag in data model.
        /// </summary>
        private readonly IDataService dataService;

        /// <summary>
        /// Entity action service to notify users.
        /// </summary>
        private readonly IEntityActionService entityActionService;

        /// <summary>
        /// Navigation service to navigate to or from views.
        /// </summary>
        private readonly INavigationService navigationService;

        /// <summary>
        /// Backing field for <see cref="Items"/> property. 
        /// </summary>
        private IList<ContactItem> items;

        /// <summary>
        /// Path of the data item whose contacts are loaded.
        /// </summary>
        private DataItemPath dataItemPath;

        /// <summary>
        /// Message to send to the contacts.
        /// </summary>
        private string message;

        /// <summary>
        /// Indicates whether a mobile app notification is sent.
        /// </summary>
        private bool sendMobileAppNotification;

        /// <summary>
        /// Indicates whether an SMS notification is sent.
        /// </summary>
        private bool sendSmsNotification;

        /// <summary>
        /// Indicates whether an e-mail notification is sent.
        /// </summary>
        private bool sendEmailNotification;

        /// <summary>
        /// Indicates whether a voice notification is sent.
        /// </summary>
        private bool sendVoiceNotification;

        /// <summary>
        /// Indicates whether notifications are sent to work devices only.
        /// </summary>
        private bool sendToWorkDevicesOnly;

        /// <summary>
        /// Backing field for <see cref="IsViewDisabled"/> property. 
        /// </summary>
        private bool isViewDisabled;

        /// <summary>
        /// Creates a new instance of <see cref="SelectContactsViewModel"/>.
        /// </summary>
        /// <param name="appLifetimeService">Allows the app's current lifetime state to be determined.</param>
        /// <param name="appStateService">Allows the state of the app to be observed.</param>
        /// <param name="navigationService">Navigation service to navigate to or from views.</param>
        /// <param name="dataService">Data service to access data item, including setting warning flag in data model.</param>
        /// <param name="busyViewModel">View model used for informing user device is busy.</param>
        /// <param name="navigationViewModel">View model for the bread crumbs.</param>
        /// <param name="entityActionService">Entity service to execute actions on the data entity.</param>
        public SelectContactsViewModel(IAppLifetimeService appLifetimeService, IAppStateService appStateService,
            INavigationService navigationService, IDataService dataService, 
            BusyViewModel busyViewModel, NavigationViewModel navigationViewModel, IEntityActionService entityActionService)
            : base(appLifetimeService, appStateService)
        {
            this.dataService = dataService;
            this.entityActionService = entityActionService;

            this.navigationService = navigationService;

            this.BusyViewModel = busyViewModel;
            this.NavigationViewModel = navigationViewModel;

            this.Title = LocalizedResources.SelectContactsView_Title;

            this.ItemSelectedCommand = new Command<ContactItem>(this.OnItemSelected);
            this.SelectAllCommand = new Command(() => this.SelectContacts(true), ()=>this.CanSelect);
            this.UnselectAllCommand = new Command(() => this.SelectContacts(false), ()=>this.CanSelect);
            this.NotifyContactsCommand = new Command(async () => await this.NotifyContactsAsync(), () => this.CanNotify);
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
        /// Command that is invoked when the user is selecting items from the list.
        /// </summary>
        public Command<ContactItem> ItemSelectedCommand { get; }

        /// <summary>
        /// Command to select all items in the list.
        /// </summary>
        public Command SelectAllCommand { get; }

        /// <summary>
        /// Command to unselect all items in the list.
        /// </summary>
        public Command UnselectAllCommand { get; }

        /// <summary>
        /// Command to notify the contacts.
        /// </summary>
        public Command NotifyContactsCommand { get; }

        /// <summary>
        /// List of all available contacts to notify about an appliance.
        /// </summary>
        public IList<ContactItem> Items
        {
            get => this.items;
            private set
            {
                // A new list can change both whether anything can be selected and the count shown
                // in the label.
                if (!Set(nameof(this.Items), ref this.items, value)) return;

                // Inform observers that the commands' can change.
                this.SelectAllCommand.RaiseCanExecuteChanged();
                this.UnselectAllCommand.RaiseCanExecuteChanged();
                this.NotifyContactsCommand.RaiseCanExecuteChanged();
                // The label's value depends on Items, so it is raised here by hand.
                this.RaisePropertyChanged(nameof(NotifyContactsButtonLabel));
            }
        }

        /// <summary>
        /// Indicates the label that should be used in notify button.
        /// </summary>
        public string NotifyContactsButtonLabel
        {
            get
            {
                // Get total count.
                var total = this.Items?.Count ?? 0;

                // Render the static text if there are no contacts.
                if (total <= 0)
                {
                    // A null or empty list shows the fixed label with no counts.
                    return LocalizedResources.SelectContactsView_NotifyContactsButtonLabel;
                }

                // Count the selected contacts.
                var selected = this.Items?.Count(x => x.IsSelected) ?? 0;

                // The template receives the selected count, then the total; with 3 of 5 contacts
                // selected it is given 3 and 5.
                return string.Format(LocalizedResources.SelectContactsView_NotifyContactsButtonTemplate,selected,total);
            }
        }

        /// <summary>
        /// Indicates if the view should be disabled. This should only be done when the user presses Notify Contact button,
        /// so that the user is not allowed to interact with any items on the page (so their selection is not altered).
        /// </summary>
        private bool IsViewDisabled
        {
            // This is private and is changed only while a notification is being sent.
            get => this.isViewDisabled;
            set
            {
                // EnableContacts runs before the commands are re-evaluated, so the items' enabled
                // state is already updated by then.
                if (!Set(nameof(this.IsViewDisabled), ref this.isViewDisabled, value)) return;

                // Inform other parts about the contacts.
                this.EnableContacts(!this.IsViewDisabled);
                this.SelectAllCommand.RaiseCanExecuteChanged();
                this.UnselectAllCommand.RaiseCanExecuteChanged();
                this.NotifyContactsCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Indicates whether or not the available items can be selected.
        /// </summary>
        private bool CanSelect => this.Items != null && this.Items.Any() && !this.IsViewDisabled;

        /// <summary>
        /// Indicates whether or not the contacts in the list can be notified.
        /// </summary>
        private bool CanNotify => this.Items != null && this.Items.Any(x => x.IsSelected) && !this.IsViewDisabled;

        /// <summary>
        /// Loads data from the view state to initialize the view model.
        /// </summary>
        /// <returns>Represents an asynchronous operation that is returning a result.</returns>
        protected override async Task OnInitializeAsync()
        {
            // ViewArgs is dereferenced here without a null check; when it has no path, nothing is
            // loaded and Items stays null, which keeps every command disabled.
            if (this.ViewArgs.DataItemPath == null)
            {
                return;
            }

            // Delivery channels that are not set in the arguments default to false.
            this.dataItemPath = this.ViewArgs?.DataItemPath;
            this.sendMobileAppNotification = this.ViewArgs?.SendMobileAppNotification ?? false;
            this.sendSmsNotification = this.ViewArgs?.SendSmsNotification ?? false;
            this.sendEmailNotification = this.ViewArgs?.SendEmailNotification ?? false;
            this.sendVoiceNotification = this.ViewArgs?.SendVoiceNotification ?? false;
            this.sendToWorkDevicesOnly = this.ViewArgs?.SendToWorkDevicesOnly ?? false;
            this.message = this.ViewArgs?.Message;

            // Short delay before loading the data.
            await Task.Delay(100);

            // Load the data.
            await this.LoadDataAsync();
        }

        /// <summary>
        /// Cleans up any resources when the view model is being disposed.
        /// </summary>
        protected override void OnDisposing()
        {
            this.BusyViewModel?.Dispose();
        }

        /// <summary>
        /// Call the data service to get the report for the data entity, and convert to view items.
        /// </summary>
        private async Task LoadDataAsync()
        {
            try
            {
                // StartLoadingAsync is called without the argument passed in the password views.
                if (!await this.BusyViewModel.StartLoadingAsync()) return;

                // A null result, or one with null Items, produces an empty contact list.
                var dataItem = await this.dataService.GetDataItemForPathAsync(this.dataItemPath);

                // Get the child data items and load them into the view items.
                var dataItems = dataItem?.Items ?? new List<DataItem>();
                // Only entries with a non-blank recipient id become contacts, and all of them
                // start selected and enabled.
                this.Items = dataItems
                    .Where(x => x != null && !string.IsNullOrWhiteSpace(x.NotificationRecipientId))
                    .Select(x => new ContactItem { Id = x.NotificationRecipientId, Name = x.Name, Description = x.Description,
                        IsSelected = true, IsEnabled = true })
                    .ToList();
            }
            finally
            {
                this.BusyViewModel.FinishLoading();
            }
        }

        /// <summary>
        /// Called when the user selected an item in the list.
        /// </summary>
        /// <param name="contact"></param>
        private void OnItemSelected(ContactItem contact)
        {
            // Taps are ignored while the view is disabled for sending, because EnableContacts has
            // cleared IsEnabled on every contact.
            if(contact==null) return;

            // Stop if the contact is disabled.
            if(!contact.IsEnabled) return;

            // Invert the selection.
            contact.IsSelected = !contact.IsSelected;

            // Re-evaluate and observers that the commands' and other items that can change.
            this.NotifyContactsCommand.RaiseCanExecuteChanged();
            // Toggling one contact changes the selected count in the label.
            this.RaisePropertyChanged(nameof(NotifyContactsButtonLabel));
        }

        /// <summary>
        /// Select or unselect contacts.
        /// </summary>
        /// <param name="isSelected"></param>
        private void SelectContacts(bool isSelected)
        {
            // With a null or empty list there is nothing to change, and no notifications are
            // raised.
            if(this.Items == null || !this.Items.Any()) return;

            // Apply the selection.
            foreach (var item in this.Items)
            {
                item.IsSelected = isSelected;
            }

            // Re-evaluate and observers that the commands' can change.
            this.NotifyContactsCommand.RaiseCanExecuteChanged();
            this.RaisePropertyChanged(nameof(NotifyContactsButtonLabel));
        }

        /// <summary>
        /// Enable or disable contacts.
        /// </summary>
        /// <param name="isEnabled"></param>
        private void EnableContacts(bool isEnabled)
        {
            // Items loaded while the view is disabled are created enabled; nothing disables them
            // again here.
            if(this.Items == null || !this.Items.Any()) return;

            // Apply the enabled state.
            foreach (var item in this.Items)
            {
                // The label is raised after this loop, though the label text does not depend on
                // IsEnabled.
                item.IsEnabled = isEnabled;
            }

            // Inform observers that the text can change.
            this.RaisePropertyChanged(nameof(NotifyContactsButtonLabel));
        }

        /// <summary>
        /// Calls the notification service to notify the user.
        /// </summary>
        private async Task NotifyContactsAsync()
        {
            // The view is disabled before the recipients are read, so the selection cannot change
            // while the request is built and sent.
            try
            {
                // Disable interaction with the view.
                this.IsViewDisabled = true;
                // Display processing indicator.
                this.BusyViewModel.IsLoading = true;

                // Get a list of user ids to notify.
                var recipients = this.Items.Where(x=>x!=null && x.IsSelected).Select(x => x.Id).ToList();

                // Call the service to notify the user, use the callback to remove the processing indicator, by the time the
                // user sees the notification.
                if (!await this.entityActionService.NotifyUsersAsync(
                    recipients, 
                    this.message,
                    this.sendMobileAppNotification, 
                    this.sendSmsNotification, 
                    this.sendEmailNotification, 
                    this.sendVoiceNotification, 
                    this.sendToWorkDevicesOnly,
                    () => { this.BusyViewModel.IsLoading = false;}
                    )) return;
            }
            finally
            {
                // Enable interaction with the view.
                this.IsViewDisabled = false;
                // Remove processing indicator.
                this.BusyViewModel.IsLoading = false;
            }
        // Navigate back two areas to the details view.
        await this.navigationService.GoBackAsync(2, true);
        }
    }
}
