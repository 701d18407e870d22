/*
 * Carries the sign-in credentials and device details sent to the server, each value written by
 * XmlSerializer as an attribute of an authRequest root element.
 */
using CalreMex.EvneRo.Common.Attributes;
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Dtos
{
	[ContainsLegacyApiCode]
	[XmlRoot(ElementName = "authRequest")]
	public class AuthRequest
	{
		[XmlAttribute(AttributeName = "userName")]
		public string Username { get; set; }

		[XmlAttribute(AttributeName = "password")]
		public string Password { get; set; }

		[XmlAttribute(AttributeName = "deviceToken")]
		public string DeviceToken { get; set; }

		[XmlAttribute(AttributeName = "deviceType")]
		public string DeviceType { get; set; }
	}
}
