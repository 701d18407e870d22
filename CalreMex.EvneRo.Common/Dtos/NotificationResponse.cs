/*
 * Reply to a notification send. Its single flag is read from the isSuccessful attribute of
 * mobileAppNotifyResponse.
 */
using CalreMex.EvneRo.Common.Attributes;
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Dtos
{
	[ContainsLegacyApiCode]
	[XmlRoot(ElementName = "mobileAppNotifyResponse")]
	public class NotificationResponse
	{
		[XmlAttribute(AttributeName = "isSuccessful")]
		public bool IsSuccess { get; set; }
	}
}
