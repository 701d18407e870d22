/*
 * Plain mutable holder for managed-app configuration values, with a string key constant for each
 * of its seven properties. ObservableManagedAppConfig copies these values into its own properties,
 * which raise change notifications.
 */
namespace CalreMex.EvneRo.Services.Settings
{
    using CalreMex.EvneRo.Common.Interfaces;

    public class ManagedAppConfig : IManagedAppConfig
    {
        /// <summary>
        /// Each key's text equals the name of its property, for example "ServerUrl" for ServerUrl.
        /// </summary>
        public const string IsMdmEnabledKey = "IsMdmEnabled";
        public const string ServerUrlKey = "ServerUrl";
        public const string EnableMdmServerUrlEditingKey = "EnableMdmServerUrlEditing";
        public const string UsernameKey = "Username";
        public const string EnableMdmUsernameEditingKey = "EnableMdmUsernameEditing";
        public const string DisableDownloadingAttachmentsKey = "DisableDownloadingAttachments";
        public const string DisableStoringAttachmentsKey = "DisableStoringAttachments";

        public bool IsMdmEnabled { get; set; }

        public string ServerUrl { get; set; }

        public bool EnableMdmServerUrlEditing { get; set; }

        public string Username { get; set; }

        public bool EnableMdmUsernameEditing { get; set; }

        public bool DisableDownloadingAttachments { get; set; }

        public bool DisableStoringAttachments { get; set; }
    }
}
