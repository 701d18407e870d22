using System;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Common.Extensions
{
    /// <summary>
    /// Provides extension methods for <see cref="ISettingsService"/> that combine the managed (MDM)
    /// configuration with the site's settings; the managed configuration wins.
    /// </summary>
    public static class SettingsServiceExtensions
    {
        public static bool CanDownloadAttachments(this ISettingsService settingsService)
            => settingsService.DownloadAttachmentsStatus() == AttachmentConfigurationStatus.Enabled;

        /// <summary>
        /// Attachments are stored only when they may be downloaded as well.
        /// </summary>
        public static bool CanStoreAttachments(this ISettingsService settingsService)
            => settingsService.CanDownloadAttachments() && settingsService.StoreAttachmentsStatus() == AttachmentConfigurationStatus.Enabled;

        public static AttachmentConfigurationStatus DownloadAttachmentsStatus(this ISettingsService settingsService)
            => GetStatus(settingsService.ManagedAppConfig?.DisableDownloadingAttachments == true, settingsService.AppSettings?.DisableDownloadingAttachments == true);

        public static AttachmentConfigurationStatus StoreAttachmentsStatus(this ISettingsService settingsService)
            => GetStatus(settingsService.ManagedAppConfig?.DisableStoringAttachments == true, settingsService.AppSettings?.DisableStoringAttachments == true);

        /// <summary>
        /// The connection is invalid when device management fixes the server URL (it supplies one
        /// and does not allow editing) while the app is set up for a site that it did not provision.
        /// </summary>
        public static bool IsSiteConnectionValid(this ISettingsService settingsService)
        {
            var managedAppConfig = settingsService.ManagedAppConfig;
            var isServerUrlFixed = managedAppConfig != null && managedAppConfig.IsMdmEnabled
                && !string.IsNullOrWhiteSpace(managedAppConfig.ServerUrl) && !managedAppConfig.EnableMdmServerUrlEditing;

            return !isServerUrlFixed
                || string.IsNullOrWhiteSpace(settingsService.AppSettings.BaseUrl)
                || settingsService.AppSettings.IsMdmProvisionedBaseUrl;
        }

        private static AttachmentConfigurationStatus GetStatus(bool isDisabledViaMdm, bool isDisabledViaApi)
            => isDisabledViaMdm ? AttachmentConfigurationStatus.DisabledViaMdm
                : isDisabledViaApi ? AttachmentConfigurationStatus.DisabledViaApi
                : AttachmentConfigurationStatus.Enabled;
    }
}
