using System;
using System.Collections.Specialized;
using System.Linq;

namespace CalreMex.EvneRo.Common.Extensions
{
    /// <summary>
    /// Provides extension methods for <see cref="NameValueCollection"/>.
    /// </summary>
    public static class NameValueCollectionExtensions
    {
        /// <summary>
        /// Gets the escaped query string with its leading "?", e.g. "?p=759&amp;s=Team", or an empty
        /// string when there are no values. A name with several values is repeated.
        /// </summary>
        public static string ToQueryString(this NameValueCollection collection)
        {
            if (collection == null || collection.Count == 0) { return string.Empty; }

            var pairs = collection.AllKeys
                .SelectMany(key => (collection.GetValues(key) ?? new string[] { null })
                    .Select(value => Uri.EscapeDataString(key ?? string.Empty) + "=" + Uri.EscapeDataString(value ?? string.Empty)));
            return "?" + string.Join("&", pairs);
        }
    }
}
