/*
 * Carries only a username, written as the userName attribute of a root element named exactly
 * retreivePasswordRequest.
 */
using CalreMex.EvneRo.Common.Attributes;
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Dtos
{
	[ContainsLegacyApiCode]
	[XmlRoot(ElementName = "retreivePasswordRequest")]
	public class RetrievePasswordRequest
	{
		[XmlAttribute(AttributeName = "userName")]
		public string Username { get; set; }
	}
}
