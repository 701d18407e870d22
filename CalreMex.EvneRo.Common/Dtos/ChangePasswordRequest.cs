/*
 * Sends a user's old and new password for a change, with each value serialized as an attribute of
 * a changePasswordRequest XML element.
 */
using CalreMex.EvneRo.Common.Attributes;
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Dtos
{
	[ContainsLegacyApiCode]
	[XmlRoot(ElementName = "changePasswordRequest")]
	public class ChangePasswordRequest
	{
		[XmlAttribute(AttributeName = "userName")]
		public string Username { get; set; }

		[XmlAttribute(AttributeName = "oldPassword")]
		public string OldPassword { get; set; }

		[XmlAttribute(AttributeName = "newPassword")]
		public string NewPassword { get; set; }
	}
}
