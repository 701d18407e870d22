/*
 * Sends a device token and device type together with the user's name and session token, all as
 * attributes of a deviceTokenRequest XML element.
 */
using CalreMex.EvneRo.Common.Attributes;
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Dtos
{
	[ContainsLegacyApiCode]
	[XmlRoot(ElementName = "deviceTokenRequest")]
	public class DeviceTokenRequest
	{
		[XmlAttribute(AttributeName = "userName")]
		public string Username { get; set; }

		[XmlAttribute(AttributeName = "token")]
		public string Token { get; set; }

		[XmlAttribute(AttributeName = "deviceType")]
		public string DeviceType { get; set; }

		[XmlAttribute(AttributeName = "deviceToken")]
		public string DeviceToken { get; set; }
	}
}
