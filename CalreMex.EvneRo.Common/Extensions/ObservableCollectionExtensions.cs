using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CalreMex.EvneRo.Common.Extensions
{
    /// <summary>
    /// Provides extension methods for <see cref="ObservableCollection{T}"/>.
    /// </summary>
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// Makes the collection hold <paramref name="items"/> in their order, in place: items the
        /// comparer finds equal are kept (moved if needed), others are inserted and what is left
        /// over is removed, so bound views only see the differences.
        /// </summary>
        public static void Update<T>(this ObservableCollection<T> collection, IList<T> items, IEqualityComparer<T> comparer)
        {
            var newItems = items ?? new List<T>();
            for (var i = 0; i < newItems.Count; i++)
            {
                if (i < collection.Count && comparer.Equals(collection[i], newItems[i]))
                {
                    continue;
                }

                var existingIndex = -1;
                for (var j = i + 1; j < collection.Count; j++)
                {
                    if (comparer.Equals(collection[j], newItems[i]))
                    {
                        existingIndex = j;
                        break;
                    }
                }

                if (existingIndex >= 0)
                {
                    collection.Move(existingIndex, i);
                }
                else
                {
                    collection.Insert(i, newItems[i]);
                }
            }

            while (collection.Count > newItems.Count)
            {
                collection.RemoveAt(collection.Count - 1);
            }
        }
    }
}
