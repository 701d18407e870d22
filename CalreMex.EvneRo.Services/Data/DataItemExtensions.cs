/*
 * Finds the node of a DataItem tree named by a DataItemPath, and collects document-type fields
 * from a whole item tree into lists of OfflineDocument with duplicates removed. The path lookup
 * checks the current item against one path element by Id, picks the matching child for the next
 * element and recurses. The document collection recurses through Items and applies
 * OfflineDocument.Comparer to drop repeats.
 */
using System.Collections.Generic;
using System.Linq;
using CalreMex.EvneRo.Common.Entities;

namespace CalreMex.EvneRo.Services.Data
{
    public static class DataItemExtensions
    {
        #region Methods

        /// <summary>
        /// pathIndex is the path position that dataItem must match. For the path [A,B,C] starting
        /// at 0: root A matches, child B is found and the method recurses with B at index 1, B's Id
        /// is checked again, then child C is found at the last index and returned.
        /// </summary>
        internal static DataItem GetDataItemForPath(this DataItem dataItem, DataItemPath dataItemPath, int pathIndex = 0)
        {
            if (dataItem is null || dataItemPath is null)
            {
                return null;
            }

            DataItemRef pathElement = dataItemPath.ElementAtOrDefault(pathIndex);
            if (pathElement is null || dataItem.Id != pathElement.Id)
            {
                return null;
            }

            if (dataItemPath.IsLastElementAt(pathIndex))
            {
                return dataItem;
            }

            pathIndex++;
            DataItemRef nextPathElement = dataItemPath.ElementAtOrDefault(pathIndex);
            if (nextPathElement is null)
            {
                return null;
            }

            // Children with a blank EntityId match on Id, the others on EntityId ignoring case;
            // the first match wins and a null Items list gives null.
            DataItem child = dataItem.Items?.FirstOrDefault(x => string.IsNullOrWhiteSpace(x.EntityId) ? x.Id == nextPathElement.Id : x.EntityId.Equals(nextPathElement.EntityId, System.StringComparison.OrdinalIgnoreCase));
            if (child is null)
            {
                return null;
            }

            if (dataItemPath.IsLastElementAt(pathIndex))
            {
                return child;
            }

            return GetDataItemForPath(child, dataItemPath, pathIndex);
        }

        /// <summary>
        /// A null list gives null; duplicates across different items are removed as well.
        /// </summary>
        internal static IList<OfflineDocument> GetOfflineDocuments(this IList<DataItem> dataItems) => dataItems?.SelectMany(x => x.GetOfflineDocuments()).Distinct(OfflineDocument.Comparer).ToList();

        internal static IList<OfflineDocument> GetOfflineDocuments(this DataItem dataItem)
        {
            if (dataItem is null)
            {
                return null;
            }

            var offlineDocuments = new List<OfflineDocument>();

            IEnumerable<OfflineDocument> fieldOfflineDocuments = dataItem.Fields?.Where(x => x != null && x.FieldType == DataFieldType.Document).Select(x => new OfflineDocument { MimeType = x.MimeType, Url = x.Value });
            if (fieldOfflineDocuments != null)
            {
                offlineDocuments.AddRange(fieldOfflineDocuments);
            }

            IEnumerable<OfflineDocument> itemsOfflineDocuments = dataItem.Items?.SelectMany(x => x.GetOfflineDocuments());
            if (itemsOfflineDocuments != null)
            {
                offlineDocuments.AddRange(itemsOfflineDocuments);
            }

            // Distinct runs at every level of the recursion, so each subtree's list is already
            // de-duplicated before its parent merges it.
            return offlineDocuments.Distinct(OfflineDocument.Comparer).ToList();
        }

        #endregion
    }
}
