/*
 * XML validationRequest element whose only content is the user name, written as the userName
 * attribute.
 */
using System.Xml.Serialization;
using CalreMex.EvneRo.Common.Attributes;

namespace CalreMex.EvneRo.Common.Dtos
{
    [XmlRoot(ElementName = "validationRequest")]
    [ContainsLegacyApiCode]
    public class ValidationRequest
    {
        [XmlAttribute(AttributeName = "userName")]
        public string Username { get; set; }
    }
}
