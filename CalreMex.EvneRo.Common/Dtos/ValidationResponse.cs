/*
 * XML validationResponse element; when the isValid attribute is missing, IsValid stays false.
 */
using System.Xml.Serialization;
using CalreMex.EvneRo.Common.Attributes;

namespace CalreMex.EvneRo.Common.Dtos
{
    [XmlRoot(ElementName = "validationResponse")]
    [ContainsLegacyApiCode]
    public class ValidationResponse
    {
        [XmlAttribute(AttributeName = "isValid")]
        public bool IsValid { get; set; }
    }
}
