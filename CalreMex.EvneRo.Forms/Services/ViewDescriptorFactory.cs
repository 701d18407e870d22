/*
 * Picks which screen to open and wraps its view type, any arguments and a push-animation flag in a
 * view descriptor. Most methods are fixed one-line mappings. Data item views turn animation off on
 * UWP, data items are routed by their type, and the default screen is found by walking settings in
 * priority order from lockout down to sign-in.
 */
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Forms.Views;
using System;

namespace CalreMex.EvneRo.Forms.Services
{
    /// <summary>
    /// Maps each screen to a descriptor naming its view type, optional arguments and whether its
    /// push is animated; descriptors without arguments use the constructor's defaults.
    /// </summary>
    public class ViewDescriptorFactory : IViewDescriptorFactory
    {
        /// <summary>
        /// Read only for the platform check on data item form and list views, and queried on every
        /// call.
        /// </summary>
        private readonly IDeviceInformationService deviceInformationService;

        /// <summary>
        /// Supplies the lockout flag, site connection check, base URL, auth type and managed
        /// configuration read by GetDefaultViewDescriptor.
        /// </summary>
        private readonly ISettingsService settingsService;

        /// <summary>
        /// Neither dependency is null-checked, so a null shows up only when a method reads it.
        /// </summary>
        public ViewDescriptorFactory(IDeviceInformationService deviceInformationService, ISettingsService settingsService)
        {
            this.deviceInformationService = deviceInformationService;
            this.settingsService = settingsService;
        }

        public IViewDescriptor GetAboutViewDescriptor()
        {
            return new ViewDescriptor(typeof(AboutView));
        }

        public IViewDescriptor GetAppLockoutViewDescriptor()
        {
            // Returned first by GetDefaultViewDescriptor whenever the app is locked out.
            return new ViewDescriptor(typeof(AppLockoutView));
        }

        public IViewDescriptor GetAppResetViewDescriptor()
        {
            return new ViewDescriptor(typeof(AppResetView));
        }

        public IViewDescriptor GetDataFieldViewDescriptor(DataFieldViewArgs viewArgs)
        {
            // Screens with arguments pass true here, animating the push on every platform.
            return new ViewDescriptor(typeof(DataFieldView), viewArgs, true);
        }

        public IViewDescriptor GetDataItemFormViewDescriptor(DataItemViewArgs viewArgs)
        {
            // The third argument is the push animation: UWP opens data item forms as if modal, without
            // it; other platforms animate the push.
            var useModalNavigation = deviceInformationService.PlatformType == PlatformType.Uwp;
            return new ViewDescriptor(typeof(DataItemFormView), viewArgs, !useModalNavigation);
        }

        public IViewDescriptor GetDataItemListViewDescriptor(DataItemViewArgs viewArgs)
        {
            // Follows the same UWP rule as the form view.
            var useModalNavigation = deviceInformationService.PlatformType == PlatformType.Uwp;
            return new ViewDescriptor(typeof(DataItemListView), viewArgs, !useModalNavigation);
        }

        public IViewDescriptor GetDataItemViewDescriptor(IDataItem dataItem, DataItemPath dataItemPath)
        {
            // dataItem is read unconditionally, so it must not be null. The args carry only the
            // path, not the item.
            var viewArgs = new DataItemViewArgs { DataItemPath = dataItemPath };
            // Roots go to the home screen rather than a data view; objects (fields plus child
            // lists) are shown by the form view. Any other item type yields null, so callers must
            // handle a missing descriptor.
            switch (dataItem.Type)
            {
                case DataItemType.Root:
                    // Root ignores the prepared args.
                    return GetHomeViewDescriptor();
                case DataItemType.List:
                    return GetDataItemListViewDescriptor(viewArgs);
                case DataItemType.Form:
                case DataItemType.Object:
                    return GetDataItemFormViewDescriptor(viewArgs);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The first matching check wins. A locked-out app sees the lockout screen even with a
        /// valid connection and URL.
        /// </summary>
        public IViewDescriptor GetDefaultViewDescriptor()
        {
            if (settingsService.AppSettings.IsLockedOut)
            {
                return GetAppLockoutViewDescriptor();
            }

            // An invalid site connection leads to MDM connect before any URL or sign-in check.
            if (!settingsService.IsSiteConnectionValid())
            {
                return GetMdmConnectViewDescriptor();
            }

            // With no base URL stored, the managed config decides: an empty ServerUrl gives the
            // site URL screen, a set ServerUrl with editing allowed also gives it, and a set
            // ServerUrl with editing disabled gives MDM connect.
            if (string.IsNullOrWhiteSpace(settingsService.AppSettings.BaseUrl))
            {
                return string.IsNullOrWhiteSpace(settingsService.ManagedAppConfig.ServerUrl) || settingsService.ManagedAppConfig.EnableMdmServerUrlEditing
                    ? GetSiteUrlViewDescriptor()
                    : GetMdmConnectViewDescriptor();
            }

            // Once a base URL exists, External auth gets the external sign-in screen and every
            // other auth type gets the standard one.
            return settingsService.AppSettings.AuthType == AuthType.External
                ? GetExternalSignInViewDescriptor()
                : GetSignInViewDescriptor();
        }

        public IViewDescriptor GetExternalSignInViewDescriptor()
        {
            return new ViewDescriptor(typeof(ExternalSignInView));
        }

        public IViewDescriptor GetHomeViewDescriptor()
        {
            // Also returned for Root data items.
            return new ViewDescriptor(typeof(HomeView));
        }

        public IViewDescriptor GetHtmlDocumentViewDescriptor(HtmlDocumentViewArgs viewArgs)
        {
            return new ViewDescriptor(typeof(HtmlDocumentView), viewArgs, true);
        }

        public IViewDescriptor GetMdmConnectViewDescriptor()
        {
            // Reached from the default flow on an invalid connection or a locked managed server
            // URL.
            return new ViewDescriptor(typeof(MdmConnectView));
        }

        public IViewDescriptor GetMessageFolderViewDescriptor(MessageFolderViewArgs viewArgs)
        {
            return new ViewDescriptor(typeof(MessageFolderView), viewArgs, true);
        }

        public IViewDescriptor GetMessageViewDescriptor(MessageViewArgs viewArgs)
        {
            return new ViewDescriptor(typeof(MessageView), viewArgs, true);
        }

        public IViewDescriptor GetNotifyViewDescriptor(NotifyViewArgs viewArgs)
        {
            return new ViewDescriptor(typeof(NotifyView), viewArgs, true);
        }

        public IViewDescriptor GetPasswordChangeViewDescriptor()
        {
            // Password change and recovery take no arguments, unlike password set below.
            return new ViewDescriptor(typeof(PasswordChangeView));
        }

        public IViewDescriptor GetPasswordRecoveryViewDescriptor()
        {
            return new ViewDescriptor(typeof(PasswordRecoveryView));
        }

        public IViewDescriptor GetPasswordSetViewDescriptor(PasswordSetViewArgs viewArgs)
        {
            return new ViewDescriptor(typeof(PasswordSetView), viewArgs, true);
        }

        public IViewDescriptor GetSiteUrlViewDescriptor()
        {
            // Reached from the default flow when no base URL is stored and the managed config
            // allows it.
            return new ViewDescriptor(typeof(SiteUrlView));
        }

        public IViewDescriptor GetSelectContactsViewDescriptor(SelectContactsViewArgs viewArgs)
        {
            return new ViewDescriptor(typeof(SelectContactsView), viewArgs, true);
        }

        public IViewDescriptor GetSettingsViewDescriptor()
        {
            return new ViewDescriptor(typeof(SettingsView));
        }

        public IViewDescriptor GetSignInViewDescriptor()
        {
            // Fallback sign-in for any non-external auth type.
            return new ViewDescriptor(typeof(SignInView));
        }

        public IViewDescriptor GetSupportViewDescriptor()
        {
            return new ViewDescriptor(typeof(SupportView));
        }
    }
}
