using System;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to any information about a change in the device's connection to the network.
    /// </summary>
    public class NetworkInformationServiceConnectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Instantiates the <see cref="NetworkInformationServiceConnectionChangedEventArgs"/>.
        /// </summary>
        /// <param name="isOnline">Indicates if the device is online.</param>
        public NetworkInformationServiceConnectionChangedEventArgs(bool isOnline)
        {
            // Fixed at construction, so each raise carries the connection state at that moment and
            // no handler can alter it.
            IsOnline = isOnline;
        }

        /// <summary>
        /// Identifies device is online.
        /// </summary>
        public bool IsOnline { get; }
    }

}
