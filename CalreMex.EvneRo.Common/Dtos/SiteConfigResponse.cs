/*
 * Site configuration read from XML attributes of the siteConfigResponse element: the branding
 * colour, several feature flags and the server version.
 */
using System;
using System.Xml.Serialization;
using CalreMex.EvneRo.Common.Attributes;

namespace CalreMex.EvneRo.Common.Dtos
{
    [XmlRoot(ElementName = "siteConfigResponse")]
    [ContainsLegacyApiCode]
    public class SiteConfigResponse
    {
        /// <summary>
        /// The attribute is spelled brandingColour while the property is BrandingColor; renaming
        /// one without the other stops the value from binding.
        /// </summary>
        [XmlAttribute(AttributeName = "brandingColour")]
        public string BrandingColor { get; set; }

        /// <summary>
        /// When a bool attribute is missing from the XML, its property keeps the default false.
        /// </summary>
        [XmlAttribute(AttributeName = "gdprEnabled")]
        public bool IsGdprEnabled { get; set; }

        [XmlAttribute(AttributeName = "ssoEnabled")]
        public bool IsSsoEnabled { get; set; }

        [XmlAttribute(AttributeName = "version")]
        public string Version { get; set; }

        [XmlAttribute(AttributeName = "isMdmRequired")]
        public bool IsMdmRequired { get; set; }

        [XmlAttribute(AttributeName = "disableDownloadingAttachments")]
        public bool DisableDownloadingAttachments { get; set; }

        [XmlAttribute(AttributeName = "disableStoringAttachments")]
        public bool DisableStoringAttachments { get; set; }

        [XmlAttribute(AttributeName = "disableAnalytics")]
        public bool DisableAnalytics { get; set; }

        [XmlAttribute(AttributeName = "useJsonApi")]
        public bool UseJsonApi { get; set; }
    }
}
