/*
 * Describes one view over a field or section: its index, view type and relation, column and
 * grouping settings, and the strings listed in repeated field child elements.
 */
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Entities
{
	[XmlRoot(ElementName = "view")]
	public class EntityView
	{
		[XmlAttribute(AttributeName = "index")]
		public int Index { get; set; }

		/// <summary>
		/// XmlSerializer matches enum attributes against the enum's member names, so a value not
		/// among them makes deserialization fail.
		/// </summary>
		[XmlAttribute(AttributeName = "type")]
		public EntityViewType Type { get; set; }

		[XmlAttribute(AttributeName = "relation")]
		public EntityRelationType Relation { get; set; }

		[XmlAttribute(AttributeName = "columns")]
		public string Columns { get; set; }

		[XmlAttribute(AttributeName = "hasNavigation")]
		public bool HasNavigation { get; set; }

		[XmlAttribute(AttributeName = "groupBy")]
		public string GroupBy { get; set; }

		[XmlAttribute(AttributeName = "skipOnEmpty")]
		public bool SkipOnEmpty { get; set; }

		[XmlAttribute(AttributeName = "ignoreGrouping")]
		public bool IgnoreGrouping { get; set; }

		[XmlElement("field")]
		public string[] Fields { get; set; }
	}
}
