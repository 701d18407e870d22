/*
 * Builds the side menu list from the sign-in state and the site's notification-history setting,
 * and builds it again on the main thread whenever the authentication service reports a status
 * change. The unread count is kept in BadgeNumber, which updates on the main thread and also
 * passes the count to the notifications entry, if there is one. Selecting an entry closes the menu
 * before running that entry's command. Signing out asks for confirmation, then navigates to the
 * default view with the stack cleared. Dispose detaches the event handler and the count
 * subscription, and does nothing on later calls.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.ViewModels
{
    /// <summary>
    /// The side menu: notifications with the unread badge, settings, support and sign out while
    /// signed in; settings and support on the sign-in pages. Pages with a path add their
    /// breadcrumb entries as DynamicMenuItems.
    /// </summary>
    public class MenuViewModel : ObservableObject, IDisposable
    {
        private readonly ISettingsService settingsService;
        private readonly IAuthenticationService authenticationService;
        private readonly IMessagingService messagingService;
        private readonly IUserInteractionService userInteractionService;
        private readonly IViewDescriptorFactory viewDescriptorFactory;
        private readonly INavigationService navigationService;
        private readonly IDispatcherService dispatcherService;
        /// <summary>
        /// Null when the messaging service exposes no count stream, because of the ?. in the
        /// constructor; Dispose allows for that.
        /// </summary>
        private readonly IDisposable unreadMessagesCountChangedSubscription;

        /// <summary>
        /// This class never fills the list; pages set it from outside and this class only stores
        /// it.
        /// </summary>
        private IList<MenuItem> dynamicMenuItems;
        private IList<MenuItem> menuItems;
        private bool isMenuPresented;
        private int badgeNumber;
        /// <summary>
        /// Holds the entry made by the most recent SetMenuItems call, or null when that build had
        /// no notifications entry. The BadgeNumber setter and OpenNotificationsAsync both check it
        /// before use.
        /// </summary>
        private MenuItem notificationsMenuItem;

        private bool isDisposed;

        public MenuViewModel(
            ISettingsService settingsService,
            IAuthenticationService authenticationService,
            IMessagingService messagingService,
            IUserInteractionService userInteractionService,
            IViewDescriptorFactory viewDescriptorFactory,
            INavigationService navigationService,
            IDispatcherService dispatcherService)
        {
            this.settingsService = settingsService;
            this.authenticationService = authenticationService;
            // Removed in Dispose, like the subscription below.
            this.authenticationService.StatusChanged += OnAuthenticationServiceStatusChanged;
            this.messagingService = messagingService;
            this.userInteractionService = userInteractionService;
            this.viewDescriptorFactory = viewDescriptorFactory;
            this.navigationService = navigationService;
            this.dispatcherService = dispatcherService;

            HideMenuCommand = new Command(() => IsMenuPresented = false);
            MenuItemSelectedCommand = new Command<MenuItem>(OnMenuItemSelected);

            // This must come before SetMenuItems at the end of the constructor, because a new
            // notifications entry copies BadgeNumber when it is built.
            BadgeNumber = messagingService.UnreadMessagesCount;
            // The count can change off the UI thread, so the badge is set on the main thread.
            unreadMessagesCountChangedSubscription = messagingService.UnreadMessagesCountChanged?
                .Subscribe(count => this.dispatcherService.InvokeOnMainThread(() => BadgeNumber = count));

            // The first list matches the sign-in state at construction time. Later changes arrive
            // through OnAuthenticationServiceStatusChanged.
            SetMenuItems(authenticationService.IsAuthenticated);
        }

        public Command HideMenuCommand { get; }

        public Command<MenuItem> MenuItemSelectedCommand { get; }

        public IList<MenuItem> DynamicMenuItems
        {
            get => dynamicMenuItems;
            set => Set(nameof(DynamicMenuItems), ref dynamicMenuItems, value);
        }

        public IList<MenuItem> MenuItems
        {
            get => menuItems;
            private set => Set(nameof(MenuItems), ref menuItems, value);
        }

        public bool IsMenuPresented
        {
            get => isMenuPresented;
            set => Set(nameof(IsMenuPresented), ref isMenuPresented, value);
        }

        public int BadgeNumber
        {
            get => badgeNumber;
            private set
            {
                // When Set reports that nothing changed, the notifications entry is left as it is.
                if (!Set(nameof(BadgeNumber), ref badgeNumber, value))
                {
                    return;
                }

                // The notifications entry carries the same count as the menu button.
                if (notificationsMenuItem != null)
                {
                    notificationsMenuItem.BadgeNumber = value;
                }
            }
        }

        public void Dispose()
        {
            // A second call returns here, so the handler is not removed twice and the subscription
            // is disposed only once.
            if (isDisposed)
            {
                return;
            }

            authenticationService.StatusChanged -= OnAuthenticationServiceStatusChanged;
            unreadMessagesCountChangedSubscription?.Dispose();

            isDisposed = true;
        }

        /// <summary>
        /// Also used by the home page when the app was opened from a notification.
        /// </summary>
        internal async Task OpenNotificationsAsync()
        {
            // Nothing to open where the menu lists no notifications (a site without a history).
            if (notificationsMenuItem == null)
            {
                return;
            }

            // A plain NavigateAsync keeps the back stack, unlike sign out, so the user can go back
            // from the notifications list.
            var viewArgs = new MessageFolderViewArgs { FolderType = MessageFolderType.Alerts };
            await navigationService.NavigateAsync(viewDescriptorFactory.GetMessageFolderViewDescriptor(viewArgs));
        }

        private void SetMenuItems(bool isAuthenticated)
        {
            // Entries are added in this order: notifications (when listed), settings, support,
            // sign out (when signed in). A signed-in user on a site with a notification history
            // gets four entries; the sign-in pages get two, settings and support.
            var items = new List<MenuItem>();

            // Notifications are listed only for a signed-in user on a site that keeps a
            // notification history.
            notificationsMenuItem = isAuthenticated && settingsService.AppSettings.SupportsNotificationHistory
                ? new MenuItem
                {
                    Name = LocalizedResources.View_NotificationsMenuLabel,
                    IconType = IconType.Envelope,
                    BadgeNumber = BadgeNumber,
                    Command = new Command(async () => await OpenNotificationsAsync())
                }
                : null;
            if (notificationsMenuItem != null)
            {
                items.Add(notificationsMenuItem);
            }

            items.Add(new MenuItem
            {
                Name = LocalizedResources.View_SettingsMenuLabel,
                IconType = IconType.Settings,
                Command = new Command(async () => await navigationService.NavigateAsync(viewDescriptorFactory.GetSettingsViewDescriptor()))
            });

            items.Add(new MenuItem
            {
                Name = LocalizedResources.View_SupportMenuLabel,
                IconType = IconType.Support,
                Command = new Command(async () => await navigationService.NavigateAsync(viewDescriptorFactory.GetSupportViewDescriptor()))
            });

            if (isAuthenticated)
            {
                items.Add(new MenuItem
                {
                    Name = LocalizedResources.View_SignOutMenuLabel,
                    IconType = IconType.Logout,
                    Command = new Command(async () => await SignOutAsync())
                });
            }

            // Indices follow list order. For example, with no notifications entry but signed in,
            // settings is 0, support is 1 and sign out is 2.
            for (var i = 0; i < items.Count; i++)
            {
                items[i].Index = i;
            }

            // A new list replaces the old one instead of changing it, so every rebuild hands
            // MenuItems a different list object.
            MenuItems = items;
        }

        private void OnMenuItemSelected(MenuItem menuItem)
        {
            // The menu closes first, even when the entry is null or its command cannot run.
            IsMenuPresented = false;

            // The current breadcrumb entry has no command; selecting it only closes the menu.
            if (menuItem?.Command?.CanExecute(null) == true)
            {
                menuItem.Command.Execute(null);
            }
        }

        private async Task SignOutAsync()
        {
            // If the user declines, they stay signed in and the menu is left as it is.
            bool isConfirmed = await userInteractionService.DisplayPopupConfirmationAsync(PopupAlertType.SignOut);
            if (!isConfirmed)
            {
                return;
            }

            await authenticationService.SignOutAsync();

            // A cleared stack keeps the signed-in pages out of reach of the back button.
            await navigationService.NavigateAndClearAsync(viewDescriptorFactory.GetDefaultViewDescriptor());
        }

        private void OnAuthenticationServiceStatusChanged(object sender, AuthenticationServiceStatusChangedEventArgs e)
        {
            // The rebuild is dispatched to the main thread, as the badge update is, so MenuItems
            // and notificationsMenuItem are replaced only there.
            dispatcherService.InvokeOnMainThread(() => SetMenuItems(e.IsAuthenticated));
        }
    }
}
