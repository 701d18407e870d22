/*
 * Names one entity by EntityId, together with the caller's username and session token, as
 * attributes of an entityRequest XML element.
 */
using CalreMex.EvneRo.Common.Attributes;
using System;
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Dtos
{
	[ContainsLegacyApiCode]
	[XmlRoot(ElementName = "entityRequest")]
	public class EntityRequest
	{
		[XmlAttribute(AttributeName = "userName")]
		public String Username { get; set; }

		[XmlAttribute(AttributeName = "token")]
		public String Token { get; set; }

		[XmlAttribute(AttributeName = "entityId")]
		public String EntityId { get; set; }
	}
}
