using System;
using System.Collections.Generic;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to any information about a data change in the Data service.
    /// </summary>
    public class DataServiceDataChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Instantiates the <see cref="DataServiceDataChangedEventArgs"/>.
        /// </summary>
        /// <param name="entityIds">Specifies the collection of updated entity identifiers.</param>
        public DataServiceDataChangedEventArgs(IList<string> entityIds)
        {
            // The list reference is stored as given, not copied, so later changes to that list
            // show through here; null is not rejected.
            EntityIds = entityIds;
        }

        /// <summary>
        /// Identifies updated entity identifiers.
        /// </summary>
        public IList<string> EntityIds { get; }
    }
}
