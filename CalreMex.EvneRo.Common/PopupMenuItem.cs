namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Models an item that exists in a xaml-generated popup menu.
    /// </summary>
    public class PopupMenuItem
    {
        /// <summary>
        /// Identifies the label of the popup menu item.
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Identifies the action of the popup menu item.
        /// </summary>
        public PopupMenuAction Action { get; set; }
    }
}
