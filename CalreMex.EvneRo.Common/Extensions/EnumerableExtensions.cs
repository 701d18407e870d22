using System.Collections.Generic;
using System.Linq;

namespace CalreMex.EvneRo.Common.Extensions
{
    /// <summary>
    /// Provides extension methods for sequences and lists.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Joins the strings that are not blank; <c>null</c> for a <c>null</c> sequence.
        /// </summary>
        public static string JoinNonEmpty(this IEnumerable<string> values, string separator)
            => values == null ? null : string.Join(separator, values.Where(x => !string.IsNullOrWhiteSpace(x)));

        /// <summary>
        /// Gets the list, or <c>null</c> when it is empty. Unlike LINQ's DefaultIfEmpty it adds no
        /// element, so callers can test for "nothing" with a null check.
        /// </summary>
        public static IList<T> DefaultIfEmpty<T>(this IList<T> list) => list == null || list.Count == 0 ? null : list;
    }
}
