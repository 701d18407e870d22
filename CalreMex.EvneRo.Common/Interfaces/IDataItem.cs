/*
 * Shared shape of a data item: type, id and name are read-only, while the entity id and the
 * notification recipient id can be set.
 */
using CalreMex.EvneRo.Common.Entities;
using System;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IDataItem
    {
        DataItemType Type { get; }
        string EntityId { get; set; }
        int Id { get; }
        string Name { get; }
        string NotificationRecipientId { get; set; }
    }
}
