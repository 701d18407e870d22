/*
 * Reply to a sign-out, holding only the success flag read from the isSuccess attribute.
 */
using System.Xml.Serialization;
using CalreMex.EvneRo.Common.Attributes;

namespace CalreMex.EvneRo.Common.Dtos
{
    [ContainsLegacyApiCode]
    [XmlRoot(ElementName = "signOutResponse")]
    public class SignOutResponse
    {
        [XmlAttribute(AttributeName = "isSuccess")]
        public bool IsSuccess { get; set; }
    }
}
