/*
 * Reply to a device-token removal, read from removeDeviceTokenResponse attributes into a success
 * flag and a message.
 */
using CalreMex.EvneRo.Common.Attributes;
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Dtos
{
	[ContainsLegacyApiCode]
	[XmlRoot(ElementName = "removeDeviceTokenResponse")]
	public class RemoveDeviceTokenResponse
	{
		[XmlAttribute(AttributeName = "isSuccess")]
		public bool IsSuccess { get; set; }

		[XmlAttribute(AttributeName = "message")]
		public string Message { get; set; }
	}
}
