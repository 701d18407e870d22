/*
 * Reply to a password retrieval, read from retrievePasswordResponse attributes into a success flag
 * and a message.
 */
using CalreMex.EvneRo.Common.Attributes;
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Dtos
{
	[ContainsLegacyApiCode]
	[XmlRoot(ElementName = "retrievePasswordResponse")]
	public class RetrievePasswordResponse
	{
		[XmlAttribute(AttributeName = "isSuccess")]
		public bool IsSuccess { get; set; }

		[XmlAttribute(AttributeName = "message")]
		public string Message { get; set; }
	}
}
