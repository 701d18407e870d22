/*
 * Sends a notification text to a list of recipients. Flags choose delivery by mobile app, SMS and
 * email, and whether only work devices are targeted, all under a mobileAppNotifyRequest root.
 */
using CalreMex.EvneRo.Common.Attributes;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Dtos
{
	[ContainsLegacyApiCode]
	[XmlRoot(ElementName = "mobileAppNotifyRequest")]
	public class NotificationRequest
	{
		[XmlAttribute(AttributeName = "userName")]
		public string Username { get; set; }

		[XmlAttribute(AttributeName = "token")]
		public string Token { get; set; }


		/// <summary>
		/// Each recipient becomes its own recipients element holding one string, rather than a
		/// single wrapper element with children.
		/// </summary>
		[XmlElement(ElementName = "recipients")]
		public List<string> Recipients { get; set; }

		[XmlAttribute("message")]
		public string Message { get; set; }

		[XmlAttribute("sendMobileApp")]
		public bool SendMobileApp { get; set; }

		[XmlAttribute("sendSMS")]
		public bool SendSms { get; set; }

		[XmlAttribute("sendEmail")]
		public bool SendEmail { get; set; }

		[XmlAttribute("workDevicesOnly")]
		public bool WorkDevicesOnly { get; set; }
	}
}
