/*
 * Resolves a reference to one of a data item's child items, returning null when nothing matches.
 */
using System;
using System.Linq;
using CalreMex.EvneRo.Common.Entities;

namespace CalreMex.EvneRo.ViewModels.Extensions
{
    internal static class DataItemExtensions
    {
        internal static DataItem GetDataItemForRef(this DataItem dataItem, DataItemRef dataItemRef)
        {
            // Children with a non-blank EntityId match case-insensitively on it and never on Id;
            // others match on Id; a null reference, data item or Items list gives null.
            return dataItemRef != null ? dataItem?.Items?.FirstOrDefault(item =>
                !string.IsNullOrWhiteSpace(item?.EntityId)
                    ? item.EntityId.Equals(dataItemRef.EntityId, StringComparison.OrdinalIgnoreCase)
                    : item != null && item.Id == dataItemRef.Id) : default(DataItem);
        }
    }
}
