/*
 * Collects the choices for sending a notification, which are the delivery channels, the
 * work-devices-only flag and the message text, and hands them to the select-contacts view. Which
 * channels are offered comes from app settings at construction, and each channel starts switched
 * on exactly when it is offered. CanSelectContacts needs at least one channel, a non-blank message
 * and no load in progress. Every setter that affects it, and every busy-status change, raises
 * CanExecuteChanged so bound controls re-check. SelectContactsAsync holds the busy state while it
 * navigates, which disables the toggles and the button until it finishes.
 */
using System;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.ViewModels
{
    public class NotifyViewModel : ViewModel<NotifyViewArgs, ViewState>
    {
        /// <summary>
        /// Compared with LocalizedResources.ResourceFlowDirection to decide which side of the label
        /// the character count goes on.
        /// </summary>
        private const string RightToLeftResourceFlowDirection = "RightToLeft";

        private readonly INavigationService navigationService;
        private readonly IViewDescriptorFactory viewDescriptorFactory;

        /// <summary>
        /// Set from the view args during initialization and passed on to the select-contacts view;
        /// it stays null when the args carry no path.
        /// </summary>
        private DataItemPath dataItemPath;
        private bool sendMobileAppNotifications;
        private bool sendSmsNotifications;
        private bool sendEmailNotifications;
        private bool sendVoiceNotifications;
        private bool sendToWorkDevicesOnly;
        private string message;

        public NotifyViewModel(
            IAppLifetimeService appLifetimeService,
            IAppStateService appStateService,
            IViewDescriptorFactory viewDescriptorFactory,
            INavigationService navigationService,
            ISettingsService settingsService,
            BusyViewModel busyViewModel,
            NavigationViewModel navigationViewModel) 
                : base(appLifetimeService, appStateService)
        {
            this.navigationService = navigationService;
            this.viewDescriptorFactory = viewDescriptorFactory;
            BusyViewModel = busyViewModel;
            NavigationViewModel = navigationViewModel;

            Title = LocalizedResources.NotifyView_Title;

            // Each toggle command only writes its property, and its setter raises the
            // notifications; all five toggles are disabled while BusyViewModel is loading.
            SendMobileAppNotificationsChangedCommand = new Command<bool>(
                (isEnabled) => { SendMobileAppNotifications = isEnabled; },
                (_) => !BusyViewModel.IsLoading);

            SendSmsNotificationsChangedCommand = new Command<bool>(
                (isEnabled) => { SendSmsNotifications = isEnabled; },
                (_) => !BusyViewModel.IsLoading);

            SendEmailNotificationsChangedCommand = new Command<bool>(
                (isEnabled) => { SendEmailNotifications = isEnabled; },
                (_) => !BusyViewModel.IsLoading);

            SendVoiceNotificationsChangedCommand = new Command<bool>(
                (isEnabled) => { SendVoiceNotifications = isEnabled; },
                (_) => !BusyViewModel.IsLoading);

            SendToWorkDevicesOnlyChangedCommand = new Command<bool>(
                (isEnabled) => { SendToWorkDevicesOnly = isEnabled; },
                (_) => !BusyViewModel.IsLoading);

            // CanExecute reads CanSelectContacts, which is checked again only when
            // RaiseCanExecuteChanged is called, so every input it depends on must raise that.
            SelectContactsCommand = new Command(
                async () => await SelectContactsAsync(),
                () => CanSelectContacts);

            CanSendMobileAppNotifications = settingsService.AppSettings.CanSendMobileAppNotifications;
            CanSendSmsNotifications = settingsService.AppSettings.CanSendSmsNotifications;
            CanSendEmailNotifications = settingsService.AppSettings.CanSendEmailNotifications;
            CanSendVoiceNotifications = settingsService.AppSettings.CanSendVoiceNotifications;

            // These setters call SelectContactsCommand.RaiseCanExecuteChanged, so the command must
            // already exist at this point; keep its creation above these assignments.
            SendMobileAppNotifications = CanSendMobileAppNotifications;
            SendSmsNotifications = CanSendSmsNotifications;
            SendEmailNotifications = CanSendEmailNotifications;
            SendVoiceNotifications = CanSendVoiceNotifications;
            SendToWorkDevicesOnly = settingsService.AppSettings.SendToWorkDevicesOnly;
            
            // Every CanExecute predicate above reads IsLoading, so each status change has to make
            // all six commands re-check.
            BusyViewModel.OnStatusChanged = () =>
            {
                SendMobileAppNotificationsChangedCommand.RaiseCanExecuteChanged();
                SendSmsNotificationsChangedCommand.RaiseCanExecuteChanged();
                SendEmailNotificationsChangedCommand.RaiseCanExecuteChanged();
                SendVoiceNotificationsChangedCommand.RaiseCanExecuteChanged();
                SendToWorkDevicesOnlyChangedCommand.RaiseCanExecuteChanged();
                SelectContactsCommand.RaiseCanExecuteChanged();
            };
        }

        public BusyViewModel BusyViewModel { get; }
        public NavigationViewModel NavigationViewModel { get; }

        public Command<bool> SendMobileAppNotificationsChangedCommand { get; }
        public Command<bool> SendSmsNotificationsChangedCommand { get; }
        public Command<bool> SendEmailNotificationsChangedCommand { get; }
        public Command<bool> SendVoiceNotificationsChangedCommand { get; }
        public Command<bool> SendToWorkDevicesOnlyChangedCommand { get; }
        public Command SelectContactsCommand { get; }

        public bool CanSendMobileAppNotifications { get; }
        public bool CanSendSmsNotifications { get; }
        public bool CanSendEmailNotifications { get; }
        public bool CanSendVoiceNotifications { get; }

        public bool CanSelectContacts
        {
            get
            {
                // For example, with SMS on and a message of only spaces, hasMessage is false and
                // contact selection stays disabled.
                var hasNotificationType = SendMobileAppNotifications || SendSmsNotifications || SendEmailNotifications || SendVoiceNotifications;
                var hasMessage = !string.IsNullOrWhiteSpace(Message);
                var isBusy = BusyViewModel.IsLoading;
                return hasNotificationType && hasMessage && !isBusy;
            }
        }

        public bool SendMobileAppNotifications
        {
            get => sendMobileAppNotifications;
            set
            {
                if (!Set(nameof(SendMobileAppNotifications), ref sendMobileAppNotifications, value))
                {
                    return;
                }

                SelectContactsCommand.RaiseCanExecuteChanged();
            }
        }

        public bool SendSmsNotifications
        {
            get => sendSmsNotifications;
            set
            {
                if (!Set(nameof(SendSmsNotifications), ref sendSmsNotifications, value))
                {
                    return;
                }

                SelectContactsCommand.RaiseCanExecuteChanged();
            }
        }

        public bool SendEmailNotifications
        {
            get => sendEmailNotifications;
            set
            {
                if (!Set(nameof(SendEmailNotifications), ref sendEmailNotifications, value))
                {
                    return;
                }

                SelectContactsCommand.RaiseCanExecuteChanged();
            }
        }

        public bool SendVoiceNotifications
        {
            get => sendVoiceNotifications;
            set
            {
                if (!Set(nameof(SendVoiceNotifications), ref sendVoiceNotifications, value))
                {
                    return;
                }

                SelectContactsCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Unlike the channel flags, this flag has no effect on CanSelectContacts, so its setter
        /// does not notify SelectContactsCommand.
        /// </summary>
        public bool SendToWorkDevicesOnly
        {
            get => sendToWorkDevicesOnly;
            set => Set(nameof(SendToWorkDevicesOnly), ref sendToWorkDevicesOnly, value);
        }

        public string Message
        {
            get => message;
            set
            {
                if (!Set(nameof(Message), ref message, value))
                {
                    return;
                }

                SelectContactsCommand.RaiseCanExecuteChanged();
                // MessageLabel is computed from Message, so it has to be raised here for bindings
                // to show the new count.
                RaisePropertyChanged(nameof(MessageLabel));
            }
        }

        public string MessageLabel
        {
            get
            {
                var label = LocalizedResources.NotifyView_MessageLabel;
                // Counts the trimmed text: a message of " hi " gives 2, so the label reads
                // "{label} (2)" left to right or "(2) {label}" right to left; a blank or null
                // message shows the plain label.
                var length = string.IsNullOrWhiteSpace(Message) ? 0 : Message.Trim().Length;
                if (length <= 0)
                {
                    return label;
                }

                return LocalizedResources.ResourceFlowDirection == RightToLeftResourceFlowDirection
                    ? $"({length}) {label}"
                    : $"{label} ({length})";
            }
        }

        protected override async Task OnInitializeAsync()
        {
            // Without a path, initialization ends at once and dataItemPath stays null; otherwise
            // it stores the path and then waits 100 ms before finishing.
            if (ViewArgs.DataItemPath == null)
            {
                return;
            }

            dataItemPath = ViewArgs?.DataItemPath;
            await Task.Delay(TimeSpan.FromMilliseconds(100));
        }

        protected override void OnDisposing()
        {            
            BusyViewModel?.Dispose();
        }

        private async Task SelectContactsAsync()
        {
            try
            {
                // Always asks to start loading, waiting for a load already running; a false result
                // means the view model was disposed, so navigation is skipped.
                if (!await BusyViewModel.StartLoadingAsync(true))
                {
                    return;
                }

                // The message is trimmed here, which matches the length shown by MessageLabel; the
                // other values are the current toggle states.
                var viewArgs = new SelectContactsViewArgs
                {
                    DataItemPath = dataItemPath,
                    SendMobileAppNotification = SendMobileAppNotifications,
                    SendSmsNotification = SendSmsNotifications,
                    SendEmailNotification = SendEmailNotifications,
                    SendVoiceNotification = SendVoiceNotifications,
                    SendToWorkDevicesOnly = SendToWorkDevicesOnly,
                    Message = Message?.Trim()
                };

                var viewDescriptor = viewDescriptorFactory.GetSelectContactsViewDescriptor(viewArgs);
                await navigationService.NavigateAsync(viewDescriptor);

                //Wait a moment before freeing up the buttons so that the user does not select additional contacts.
                await Task.Delay(TimeSpan.FromSeconds(.5));
            }

            finally
            {
                // Runs on every path, including the early return and an exception from navigation,
                // so each StartLoadingAsync call is paired with FinishLoading.
                BusyViewModel.FinishLoading();
            }
        }
    }
}
