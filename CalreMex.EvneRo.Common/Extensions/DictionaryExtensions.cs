using System.Collections.Generic;

namespace CalreMex.EvneRo.Common.Extensions
{
    /// <summary>
    /// Provides extension methods for <see cref="IDictionary{TKey, TValue}"/>.
    /// </summary>
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Gets the value stored under <paramref name="key"/>, or <c>null</c> when there is none.
        /// </summary>
        public static string GetValue(this IDictionary<string, string> dictionary, string key)
            => dictionary != null && key != null && dictionary.TryGetValue(key, out var value) ? value : null;
    }
}
