/*
 * Extends the entity reference with its repeated section child elements.
 */
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Entities
{
	[XmlRoot(ElementName = "entity")]
	public class Entity : EntityRef
	{
		[XmlElement("section")]
		public EntitySection[] Sections { get; set; }
	}
}
