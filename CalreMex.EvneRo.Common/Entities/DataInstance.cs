using System;
using System.Collections.Generic;
using System.Linq;

namespace CalreMex.EvneRo.Common.Entities
{
    /// <summary>
    /// The data set (item references and offline documents) with the data items it describes.
    /// Two instances are equal when they hold the same references (same id and updated date),
    /// the same offline documents and items for the same entities, each in the same order.
    /// </summary>
    public class DataInstance : IEquatable<DataInstance>
    {
        public DataSet DataSet { get; set; }

        public IList<DataItem> DataItems { get; set; }

        public bool Equals(DataInstance other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            return SequenceEqual(DataSet?.DataItemRefs, other.DataSet?.DataItemRefs, DataItemStorageRef.Comparer)
                && SequenceEqual(DataSet?.OfflineDocuments, other.DataSet?.OfflineDocuments, OfflineDocument.Comparer)
                && SequenceEqual(DataItems?.Select(x => x?.EntityId), other.DataItems?.Select(x => x?.EntityId), StringComparer.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj) => Equals(obj as DataInstance);

        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + (DataSet?.DataItemRefs?.Count ?? 0);
            hash = hash * 23 + (DataSet?.OfflineDocuments?.Count ?? 0);
            hash = hash * 23 + (DataItems?.Count ?? 0);
            return hash;
        }

        private static bool SequenceEqual<T>(IEnumerable<T> x, IEnumerable<T> y, IEqualityComparer<T> comparer)
            => x == null || y == null ? x == null && y == null : x.SequenceEqual(y, comparer);
    }
}
