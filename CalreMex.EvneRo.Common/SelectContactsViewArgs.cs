using CalreMex.EvneRo.Common.Entities;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to arguments in order to navigate to the Select Contacts view.
    /// </summary>
    public class SelectContactsViewArgs : ViewArgs
    {
        /// <summary>
        /// Identifies the data item path that we are notifiying about.
        /// </summary>
        public DataItemPath DataItemPath { get; set; }

        /// <summary>
        /// Identifies if a push notification should be sent to the contacts mobile app.
        /// </summary>
        public bool SendMobileAppNotification { get; set; }

        /// <summary>
        /// Identifies if an SMS should be sent to the contact.
        /// </summary>
        public bool SendSmsNotification { get; set; }

        /// <summary>
        /// Identifies if an email should be sent to the contact.
        /// </summary>
        public bool SendEmailNotification { get; set; }

        /// <summary>
        /// Identifies if a voice call should be sent to the contact.
        /// </summary>
        public bool SendVoiceNotification { get; set; }

        /// <summary>
        /// Identifies if the push notification should only be sent to work phones.
        /// </summary>
        public bool SendToWorkDevicesOnly { get; set; }

        /// <summary>
        /// A mininized version of the message containing the alert data about this data item.
        /// </summary>
        public string Message { get; set; }
    }
}
