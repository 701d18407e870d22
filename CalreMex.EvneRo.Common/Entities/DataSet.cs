/*
 * Groups the refs of stored data items together with the offline documents in one holder.
 */
using System.Collections.Generic;

namespace CalreMex.EvneRo.Common.Entities
{
    public class DataSet
    {
        public IList<DataItemStorageRef> DataItemRefs { get; set; }
        public IList<OfflineDocument> OfflineDocuments { get; set; }
    }
}
