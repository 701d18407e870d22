using System;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to any information about a busy state in the Data service.
    /// </summary>
    public class DataServiceStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Instantiates the <see cref="DataServiceStatusChangedEventArgs"/>.
        /// </summary>
        /// <param name="isBusy">True if the data service is busy; false otherwise.</param>
        public DataServiceStatusChangedEventArgs(bool isBusy)
        {
            // Read-only after construction, so one handler cannot change the busy flag that later
            // handlers of the same raise will read.
            IsBusy = isBusy;
        }

        /// <summary>
        /// Indicates if the Data service is busy.
        /// </summary>
        public bool IsBusy { get; }
    }
}
