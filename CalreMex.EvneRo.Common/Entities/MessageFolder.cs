/*
 * A folder of messages, with a total count and the ids of unread messages. The derived counts,
 * which data-contract serialization skips, treat null lists as empty, so a TotalCount of 50 with
 * 20 messages held gives HasMoreMessages true.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CalreMex.EvneRo.Common.Entities
{
    public class MessageFolder
    {
        public MessageFolderType Type { get; set; }
        public IList<Message> Messages { get; set; }
        public int TotalCount { get; set; }
        public IList<int> UnreadMessageIds { get; set; }

        [IgnoreDataMember]
        public int UnreadMessagesCount => UnreadMessageIds?.Count ?? 0;

        [IgnoreDataMember]
        public int DownloadedMessagesCount => Messages?.Count ?? 0;

        [IgnoreDataMember]
        public bool HasMoreMessages => TotalCount > DownloadedMessagesCount;
    }
}
