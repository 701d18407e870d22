/*
 * Support page details read from the support XML element. The success flag is an attribute and the
 * texts are child elements. ToSupportInfo maps them onto the SupportInfo entity.
 */
using CalreMex.EvneRo.Common.Attributes;
using CalreMex.EvneRo.Common.Entities;
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Dtos
{
    [XmlRoot(ElementName = "support")]
    [ContainsLegacyApiCode]
    public class SupportResponse
    {
        [XmlAttribute(AttributeName = "isSuccess")]
        public bool IsSuccess { get; set; }

        [XmlElement(ElementName = "text")]
        public string Text { get; set; }

        [XmlElement(ElementName = "contact")]
        public string Contact { get; set; }

        [XmlElement(ElementName = "email")]
        public string Email { get; set; }                

        [XmlElement(ElementName = "phone")]
        public string Phone { get; set; }

        [XmlElement(ElementName = "url")]
        public string Url { get; set; }

        /// <summary>
        /// Copies fields one to one, renaming Text to Message and Contact to ContactName. IsSuccess
        /// is not carried over, so it can only be read from this object.
        /// </summary>
        [ContainsLegacyApiCode]
        public SupportInfo ToSupportInfo()
        {
            return new SupportInfo
            { 
                Message = Text, 
                ContactName = Contact, 
                Email = Email, 
                Phone = Phone,
                Url = Url
            };
        }
    }
}
