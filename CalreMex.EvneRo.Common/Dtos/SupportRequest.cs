/*
 * XML supportPageRequest element carrying the user name and the token as attributes.
 */
using System.Xml.Serialization;
using CalreMex.EvneRo.Common.Attributes;

namespace CalreMex.EvneRo.Common.Dtos
{
    [XmlRoot(ElementName = "supportPageRequest")]
    [ContainsLegacyApiCode]
    public class SupportRequest
    {
        [XmlAttribute(AttributeName = "userName")]
        public string Username { get; set; }

        [XmlAttribute(AttributeName = "token")]
        public string Token { get; set; }
    }
}
