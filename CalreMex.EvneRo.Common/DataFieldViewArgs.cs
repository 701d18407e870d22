namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to arguments in order to navigate to the DataField view.
    /// </summary>
    public class DataFieldViewArgs : ViewArgs
    {
        /// <summary>
        /// Identifies the label of the view (i.e., the data field).
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Identifies the value to be displayed in the view.
        /// </summary>
        public string Value { get; set; }
    }
}
