using System;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to any information about a change in the Authentication service's status.
    /// </summary>
    public class AuthenticationServiceStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Instantiates the <see cref="AuthenticationServiceStatusChangedEventArgs"/>.
        /// </summary>
        /// <param name="isAuthenticated">True if the user is authenticated; false otherwise.</param>
        public AuthenticationServiceStatusChangedEventArgs(bool isAuthenticated)
        {
            // The value is fixed when the instance is created and has no setter, so every handler
            // of one raise reads the same state.
            IsAuthenticated = isAuthenticated;
        }

        /// <summary>
        /// Indicates if the user is authenticated.
        /// </summary>
        public bool IsAuthenticated { get; }
    }
}
