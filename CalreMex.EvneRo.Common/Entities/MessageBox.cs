/*
 * Holds the message folders. The unread total, which data-contract serialization skips, sums each
 * folder's count and is 0 when Folders is null or empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace CalreMex.EvneRo.Common.Entities
{
    public class MessageBox
    {
        public IList<MessageFolder> Folders { get; set; }

        [IgnoreDataMember]
        public int UnreadMessagesCount
        {
            get
            {
                return Folders?.Sum(x => x.UnreadMessagesCount) ?? 0;
            }
        }
    }
}
