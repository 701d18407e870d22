using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to error information.
    /// </summary>
    [XmlRoot("Error")]
    public class NetworkError
    {
        /// <summary>
        /// Provides access to the error message.
        /// </summary>
        public string Message { get; set; }
    }
}
