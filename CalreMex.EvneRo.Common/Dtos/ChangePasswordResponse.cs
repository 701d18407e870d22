/*
 * Reply to a password change: a success flag and an optional message, both read as attributes of
 * changePasswordResponse.
 */
using CalreMex.EvneRo.Common.Attributes;
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Dtos
{
	[ContainsLegacyApiCode]
	[XmlRoot(ElementName = "changePasswordResponse")]
	public class ChangePasswordResponse
	{
		[XmlAttribute(AttributeName = "isSuccess")]
		public bool IsSuccess { get; set; }

		[XmlAttribute(AttributeName = "message")]
		public string Message { get; set; }
	}
}
