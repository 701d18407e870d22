/*
 * Writes a resource value only when it differs from the stored one and reports whether anything
 * changed.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Extensions
{
    public static class ResourceDictionaryExtensions
    {
        /// <summary>
        /// Returns false for a null dictionary or an equal existing value, and true after writing.
        /// </summary>
        public static bool Set<T>(this ResourceDictionary resourceDictionary, string resourceKey, T value)
        {
            if (resourceDictionary == null)
            {
                return false;
            }

            if (resourceDictionary.ContainsKey(resourceKey))
            {
                // The stored entry must cast to T; otherwise the cast throws before any write
                // happens.
                var currentValue = (T)resourceDictionary[resourceKey];
                if (EqualityComparer<T>.Default.Equals(currentValue, value))
                {
                    return false;
                }
            }

            // The indexer adds a missing key or replaces an existing one.
            resourceDictionary[resourceKey] = value;
            return true;
        }
    }
}
