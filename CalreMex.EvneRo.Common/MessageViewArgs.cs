using CalreMex.EvneRo.Common.Entities;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Represents a set of input parameters for navigating to a message view.
    /// </summary>
    public class MessageViewArgs : ViewArgs
    {
        /// <summary>
        /// Represents the message folder type of the message to be displayed.
        /// </summary>
        public MessageFolderType FolderType { get; set; }

        /// <summary>
        /// Represents the id of the message to be displayed.
        /// </summary>
        public int MessageId { get; set; }
    }
}
