/*
 * Minimal identification of an entity: its id, name and last update time, as attributes of an
 * entity element. XmlSerializer skips the update time's DateTime, so the time reaches the XML only
 * as day-first text through UpdatedDateString.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Entities
{
    [XmlRoot(ElementName = "entity")]
    public class EntityRef
    {
        private const string DateFormat = "dd/MM/yyyy HH:mm:ss";

        [XmlAttribute(AttributeName = "id")]
        public string Id { get; set; }

        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }

        [XmlIgnore]
        public DateTime UpdatedDate { get; set; }

        [XmlAttribute(AttributeName = "updatedDate")]
        public string UpdatedDateString
        {
            // Formats with the invariant culture, so the text is the one the setter parses.
            get { return UpdatedDate.ToString(DateFormat, CultureInfo.InvariantCulture); }
            // Null, empty or any text that does not match the pattern exactly sets UpdatedDate to
            // DateTime.MinValue rather than letting deserialization throw.
            set
            {
                DateTime dateResult;
                this.UpdatedDate = DateTime.TryParseExact(value,
                          DateFormat,
                          CultureInfo.InvariantCulture,
                          DateTimeStyles.None,
                          out dateResult) ? dateResult : DateTime.MinValue;
            }
        }
    }
}
