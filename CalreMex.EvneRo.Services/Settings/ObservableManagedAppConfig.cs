/*
 * Keeps a copy of an IManagedAppConfig that outside code can read and observe but not change. The
 * constructor copies values straight into the fields; after that, only Update changes them, going
 * through the private setters and ObservableObject.Set. SettingsService builds one from the
 * service's current configuration and calls Update whenever that service raises ConfigChanged. A
 * null configuration at either point produces null strings and false flags.
 */
namespace CalreMex.EvneRo.Services.Settings
{
    using CalreMex.EvneRo.Common;
    using CalreMex.EvneRo.Common.Interfaces;

    public class ObservableManagedAppConfig : ObservableObject, IObservableManagedAppConfig
    {
        private bool isMdmEnabled;
        private string serverUrl;
        private bool enableMdmServerUrlEditing;
        private string username;
        private bool enableMdmUsernameEditing;
        private bool disableDownloadingAttachments;
        private bool disableStoringAttachments;

        public ObservableManagedAppConfig(IManagedAppConfig configuration)
        {
            // Fields are written directly, so construction makes no Set calls; ?? false is needed
            // because configuration?.IsMdmEnabled is a bool? that is null when configuration is
            // null.
            this.isMdmEnabled = configuration?.IsMdmEnabled ?? false;
            this.serverUrl = configuration?.ServerUrl;
            this.enableMdmServerUrlEditing = configuration?.EnableMdmServerUrlEditing ?? false;
            this.username = configuration?.Username;
            this.enableMdmUsernameEditing = configuration?.EnableMdmUsernameEditing ?? false;
            this.disableDownloadingAttachments = configuration?.DisableDownloadingAttachments ?? false;
            this.disableStoringAttachments = configuration?.DisableStoringAttachments ?? false;
        }

        public bool IsMdmEnabled
        {
            get => this.isMdmEnabled;
            // Private setters mean that only Update can change the values after construction.
            private set => this.Set(nameof(this.IsMdmEnabled), ref this.isMdmEnabled, value);
        }

        public string ServerUrl
        {
            get => this.serverUrl;
            private set => this.Set(nameof(this.ServerUrl), ref this.serverUrl, value);
        }

        public bool EnableMdmServerUrlEditing
        {
            get => this.enableMdmServerUrlEditing;
            private set => this.Set(nameof(this.EnableMdmServerUrlEditing), ref this.enableMdmServerUrlEditing, value);
        }

        public string Username
        {
            get => this.username;
            private set => this.Set(nameof(this.Username), ref this.username, value);
        }

        public bool EnableMdmUsernameEditing
        {
            get => this.enableMdmUsernameEditing;
            private set => this.Set(nameof(this.EnableMdmUsernameEditing), ref this.enableMdmUsernameEditing, value);
        }

        public bool DisableDownloadingAttachments
        {
            get => this.disableDownloadingAttachments;
            private set => this.Set(nameof(this.DisableDownloadingAttachments), ref this.disableDownloadingAttachments, value);
        }

        public bool DisableStoringAttachments
        {
            get => this.disableStoringAttachments;
            private set => this.Set(nameof(this.DisableStoringAttachments), ref this.disableStoringAttachments, value);
        }

        /// <summary>
        /// A null configuration clears the URL and username and sets all flags to false.
        /// </summary>
        public void Update(IManagedAppConfig configuration)
        {
            // Properties update one at a time in this order, so a listener reacting to
            // IsMdmEnabled still sees the previous ServerUrl, Username and other flags at that
            // moment.
            this.IsMdmEnabled = configuration?.IsMdmEnabled ?? false;
            this.ServerUrl = configuration?.ServerUrl;
            this.EnableMdmServerUrlEditing = configuration?.EnableMdmServerUrlEditing ?? false;
            this.Username = configuration?.Username;
            this.EnableMdmUsernameEditing = configuration?.EnableMdmUsernameEditing ?? false;
            this.DisableDownloadingAttachments = configuration?.DisableDownloadingAttachments ?? false;
            this.DisableStoringAttachments = configuration?.DisableStoringAttachments ?? false;
        }
    }
}
