/*
 * Names a device token to remove for a user identified by username and session token, serialized
 * under removeDeviceTokenRequest. The public parameterless constructor lets XmlSerializer create
 * it.
 */
using CalreMex.EvneRo.Common.Attributes;
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Dtos
{
	[ContainsLegacyApiCode]
	[XmlRoot(ElementName = "removeDeviceTokenRequest")]
	public class RemoveDeviceTokenRequest
	{
		[XmlAttribute(AttributeName = "userName")]
		public string Username { get; set; }

		[XmlAttribute(AttributeName = "token")]
		public string Token { get; set; }

		[XmlAttribute(AttributeName = "deviceToken")]
		public string DeviceToken { get; set; }

		public RemoveDeviceTokenRequest()
		{
		}
	}
}
