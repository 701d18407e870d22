/*
 * Holds the server's reply to a sign-in, read from or written to the attributes of an authResponse
 * XML element. Besides the success flag and message, it carries the session token, its expiry,
 * several timing values and the user's permission flags. XmlSerializer skips the expiry's
 * DateTime, so the expiry reaches the XML only through a string property that formats and parses
 * it with one fixed day-first pattern.
 */
using CalreMex.EvneRo.Common.Attributes;
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Dtos
{
    [ContainsLegacyApiCode]
    [XmlRoot(ElementName = "authResponse")]
    public class AuthResponse
    {
        /// <summary>
        /// Day first with a 24-hour clock. The getter and the setter of ExpiryDateString both use
        /// this pattern, so changing it changes the wire format in both directions.
        /// </summary>
        private const string DateFormat = "dd/MM/yyyy HH:mm:ss";

        [XmlAttribute(AttributeName = "isSuccess")]
        public bool IsSuccess { get; set; }

        [XmlAttribute(AttributeName = "message")]
        public string Message { get; set; }

        [XmlAttribute(AttributeName = "username")]
        public string Username { get; set; }

        [XmlIgnore]
        public DateTime ExpiryDate { get; set; }

        [XmlAttribute(AttributeName = "expiryDate")]
        public string ExpiryDateString
        {
            // Formats with the invariant culture, so the text is the one the setter parses.
            get { return this.ExpiryDate.ToString(DateFormat, CultureInfo.InvariantCulture); }
            // Null, empty or any text that does not match the pattern exactly sets ExpiryDate to
            // DateTime.MinValue instead of making deserialization throw. A parsed value has an
            // unspecified DateTimeKind.
            set
            {
                DateTime dateResult;
                this.ExpiryDate = DateTime.TryParseExact(value,
                                         DateFormat,
                                         CultureInfo.InvariantCulture,
                                         DateTimeStyles.None,
                                         out dateResult) ? dateResult : DateTime.MinValue;
            }
        }

        [XmlAttribute(AttributeName = "token")]
        public string Token { get; set; }

        [XmlAttribute(AttributeName = "refreshFrequency")]
        public int RefreshFrequency { get; set; }

        [XmlAttribute(AttributeName = "validationCheck")]
        public int ValidationCheck { get; set; }

        [XmlAttribute(AttributeName = "hasOwnPassword")]
        public bool HasOwnPassword { get; set; }

        [XmlAttribute(AttributeName = "isValid")]
        public bool IsValid { get; set; }

        [XmlAttribute(AttributeName = "softEntryTimeout")]
        public int SoftEntryTimeout { get; set; }

        [XmlAttribute(AttributeName = "canCreateIncidents")]
        public bool CanCreateIncidents { get; set; }

        /// <summary>
        /// The XML attribute is spelled brandingColour while the property is BrandingColor.
        /// Renaming the property does not change the wire name.
        /// </summary>
        [XmlAttribute(AttributeName = "brandingColour")]
        public string BrandingColor { get; set; }

        [XmlAttribute(AttributeName = "canSendEmail")]
        public bool CanSendEmail { get; set; }

        [XmlAttribute(AttributeName = "canSendMobileApp")]
        public bool CanSendMobileApp { get; set; }

        [XmlAttribute(AttributeName = "canSendSMS")]
        public bool CanSendSms { get; set; }
    }
}
