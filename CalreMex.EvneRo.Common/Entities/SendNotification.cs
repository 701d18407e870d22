/*
 * Maps an empty notification XML element that has no members to carry.
 */
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Entities
{
	[XmlRoot(ElementName = "notification")]
	public class SendNotification
	{ 
	}
}
