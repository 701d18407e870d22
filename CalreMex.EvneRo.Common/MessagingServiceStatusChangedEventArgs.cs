using System;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to any information about a busy state in the Messaging service.
    /// </summary>
    public class MessagingServiceStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Instantiates the <see cref="MessagingServiceStatusChangedEventArgs"/>.
        /// </summary>
        /// <param name="isBusy">True if the messaging service is busy; false otherwise.</param>
        public MessagingServiceStatusChangedEventArgs(bool isBusy)
        {
            // Read-only after construction, so one handler cannot change the busy flag that later
            // handlers of the same raise will read.
            IsBusy = isBusy;
        }

        /// <summary>
        /// Indicates if the Messaging service is busy.
        /// </summary>
        public bool IsBusy { get; }
    }
}
