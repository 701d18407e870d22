/*
 * Carries a single-sign-on token together with the device token and device type, serialized as
 * attributes of an authSsoRequest XML root element.
 */
using CalreMex.EvneRo.Common.Attributes;
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Dtos
{
	[ContainsLegacyApiCode]
	[XmlRoot(ElementName = "authSsoRequest")]
	public class AuthSsoRequest
	{
		[XmlAttribute(AttributeName = "token")]
		public string Token { get; set; }

		[XmlAttribute(AttributeName = "deviceToken")]
		public string DeviceToken { get; set; }

		[XmlAttribute(AttributeName = "deviceType")]
		public string DeviceType { get; set; }
	}
}
