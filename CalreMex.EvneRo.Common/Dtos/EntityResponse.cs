/*
 * Reuses the full Entity shape unchanged as the reply for one entity, rooted at an entity element.
 */
using CalreMex.EvneRo.Common.Attributes;
using CalreMex.EvneRo.Common.Entities;
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Dtos
{
	[ContainsLegacyApiCode]
	[XmlRoot(ElementName = "entity")]
	public class EntityResponse : Entity
	{ 
	}
}
