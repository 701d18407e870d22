using System;

namespace CalreMex.EvneRo.Common.Extensions
{
    /// <summary>
    /// Provides null-safe checks of <see cref="NetworkResponse"/>: a missing response is a failed one.
    /// </summary>
    public static class NetworkResponseExtensions
    {
        /// <summary>
        /// Tells whether the response exists and succeeded.
        /// </summary>
        public static bool IsSuccessful(this NetworkResponse response) => response != null && response.IsSuccessful;

        /// <summary>
        /// Tells whether the response succeeded with content.
        /// </summary>
        public static bool HasContent<T>(this NetworkResponse<T> response) where T : class
            => response.IsSuccessful() && response.Content != null;

        /// <summary>
        /// Tells whether the response succeeded with content that meets <paramref name="predicate"/>.
        /// </summary>
        public static bool HasContent<T>(this NetworkResponse<T> response, Func<T, bool> predicate) where T : class
            => response.HasContent() && predicate(response.Content);
    }
}
