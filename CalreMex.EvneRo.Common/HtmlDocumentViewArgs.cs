namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to arguments in order to navigate to the Html Document view.
    /// </summary>
    public class HtmlDocumentViewArgs : ViewArgs
    {
        /// <summary>
        /// Identifies the title of the HTML document.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Identifies the content of the HTML document.
        /// </summary>
        public string Html { get; set; }
    }
}
