/*
 * One item of an entity, holding its id, its repeated field elements and a recipient id for
 * notifications. XML skips Title and SubTitle, so only code sets them.
 */
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Entities
{
	[XmlRoot(ElementName = "item")]
	public class EntityItem
	{
		[XmlAttribute(AttributeName = "id")]
		public string Id { get; set; }

		[XmlElement("field")]
		public EntityField[] Fields { get; set; }

		[XmlAttribute("notificationRecipientid")]
		public string NotificationRecipientId { get; set; }

		[XmlIgnore]
		public string Title { get; set; }

		[XmlIgnore]
		public string SubTitle{ get; set; }
	}
}
