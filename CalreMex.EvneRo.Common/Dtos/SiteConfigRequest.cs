/*
 * XML root siteConfigRequest with no public properties, so it serializes as an empty element.
 */
using System.Xml.Serialization;
using CalreMex.EvneRo.Common.Attributes;

namespace CalreMex.EvneRo.Common.Dtos
{
    [XmlRoot(ElementName = "siteConfigRequest")]
    [ContainsLegacyApiCode]
    public class SiteConfigRequest
    {

        public SiteConfigRequest()
        {
        }
    }
}
