/*
 * Request body for the entity list, which identifies the caller by username and session token as
 * attributes of entityListRequest.
 */
using CalreMex.EvneRo.Common.Attributes;
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Dtos
{
	[ContainsLegacyApiCode]
	[XmlRoot(ElementName = "entityListRequest")]
	public class EntityListRequest
	{
		[XmlAttribute(AttributeName = "userName")]
		public string Username { get; set; }

		[XmlAttribute(AttributeName = "token")]
		public string Token { get; set; }
	}
}
