/*
 * Sends the username, session token and device token as attributes of signOutRequest. The device
 * token attribute is the all-lower-case devicetoken, not deviceToken as in the other requests.
 */
using System.Xml.Serialization;
using CalreMex.EvneRo.Common.Attributes;

namespace CalreMex.EvneRo.Common.Dtos
{
    [ContainsLegacyApiCode]
    [XmlRoot(ElementName = "signOutRequest")]
    public class SignOutRequest
    {
        [XmlAttribute(AttributeName = "userName")]
        public string Username { get; set; }
        [XmlAttribute(AttributeName = "token")]
        public string Token { get; set; }
        [XmlAttribute(AttributeName = "devicetoken")]
        public string DeviceToken { get; set; }

        public SignOutRequest()
        {
        }
    }
}
