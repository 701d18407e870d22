using CalreMex.EvneRo.Common.Entities;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Represents a set of input parameters for navigating to a notify view.
    /// </summary>
    public class NotifyViewArgs : ViewArgs
    {
        /// <summary>
        /// Represents the data item path of an item to used in a notification.
        /// </summary>
        public DataItemPath DataItemPath { get; set; }
    }
}
