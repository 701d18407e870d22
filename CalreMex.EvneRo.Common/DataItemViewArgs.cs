using CalreMex.EvneRo.Common.Entities;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Represents a set of input parameters for navigating to a data item view.
    /// </summary>
    public class DataItemViewArgs : ViewArgs
    {
        /// <summary>
        /// Represents the data item path of an item to be displayed.
        /// </summary>
        public DataItemPath DataItemPath { get; set; }
    }
}
