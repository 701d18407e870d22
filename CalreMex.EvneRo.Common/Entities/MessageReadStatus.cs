/*
 * Records whether one message, found by its folder type and id, has been read.
 */
namespace CalreMex.EvneRo.Common.Entities
{
    public class MessageReadStatus
    {
        public MessageFolderType FolderType { get; set; }
        public int MessageId { get; set; }
        public bool IsRead { get; set; }
    }
}
