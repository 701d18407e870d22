/*
 * Puts configuration analytics events under the Configuration category and holds the event names
 * and status texts they share. Each concrete event then only passes its name and picks a value.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public abstract class ConfigurationAnalyticEvent : AnalyticEvent
    {
        protected const string MdmEnabledEventName = "MDM Enabled";
        protected const string MdmServerUrlEventName = "Server URL";
        protected const string MdmUsernameEventName = "Username";
        protected const string MdmAttachmentDownloadingEventName = "Attachment Downloading";
        protected const string MdmAttachmentStoringEventName = "Attachment Storing";

        /// <summary>
        /// The two Disabled texts are used by the attachment events; the two Specified texts are
        /// used by the server URL and username events.
        /// </summary>
        protected const string ValueDisabledViaMdm = "Disabled via MDM";
        protected const string ValueDisabledViaApi = "Disabled via API";
        protected const string ValueSpecifiedEditingDisabled = "Specified; Editing disabled";
        protected const string ValueSpecifiedEditingEnabled = "Specified; Editing enabled";

        private const string CategoryName = "Configuration";

        protected ConfigurationAnalyticEvent(string name) : base(CategoryName, name)
        {
        }
    }
}
