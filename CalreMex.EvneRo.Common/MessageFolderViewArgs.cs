using CalreMex.EvneRo.Common.Entities;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Represents a set of input parameters for navigating to a message folder view.
    /// </summary>
    public class MessageFolderViewArgs : ViewArgs
    {
        /// <summary>
        /// Represents the message folder type of the message folder to be displayed.
        /// </summary>
        public MessageFolderType FolderType { get; set; }
    }
}
