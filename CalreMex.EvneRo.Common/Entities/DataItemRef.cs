using System;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Common.Entities
{
    /// <summary>
    /// A reference to a data item: enough to find it again in the tree (Id, or EntityId for
    /// items that stand for a whole entity) and to title a view. The server's plan list sends
    /// these with LastUpdatedDate; UpdatedDate is the other date the server may fill.
    /// </summary>
    public class DataItemRef : IDataItem
    {
        public DataItemType Type { get; set; }

        public int Id { get; set; }

        public string EntityId { get; set; }

        public string Name { get; set; }

        public string NotificationRecipientId { get; set; }

        public DateTime LastUpdatedDate { get; set; }

        public DateTime UpdatedDate { get; set; }
    }
}
