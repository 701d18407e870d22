/*
 * Maps an entities XML root, where each repeated entity child element becomes one item of the
 * EntityRef array.
 */
using CalreMex.EvneRo.Common.Attributes;
using CalreMex.EvneRo.Common.Entities;
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Dtos
{
	[ContainsLegacyApiCode]
	[XmlRoot(ElementName = "entities")]
	public class EntityListResponse
	{
		[XmlElement("entity")]
		public EntityRef[] Entities { get; set; }
	}
}
