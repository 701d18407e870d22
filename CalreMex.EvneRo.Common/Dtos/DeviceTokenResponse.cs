/*
 * Reply to a device-token request, deserialized from the attributes of a deviceTokenResponse
 * element into a success flag and a message.
 */
using CalreMex.EvneRo.Common.Attributes;
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Dtos
{
	[ContainsLegacyApiCode]
	[XmlRoot(ElementName = "deviceTokenResponse")]
	public class DeviceTokenResponse
	{
		[XmlAttribute(AttributeName = "isSuccess")]
		public bool IsSuccess { get; set; }

		[XmlAttribute(AttributeName = "message")]
		public string Message { get; set; }
	}
}
