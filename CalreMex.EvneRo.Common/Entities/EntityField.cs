/*
 * Describes one field of an entity item, read from a field XML element. Its id, label, value and
 * type come from attributes, along with boolean display hints, and it can hold nested view and
 * item elements.
 */
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Entities
{
	[XmlRoot(ElementName = "field")]
	public class EntityField
	{
		[XmlAttribute(AttributeName = "id")]
		public string Id { get; set; }

		[XmlAttribute(AttributeName = "label")]
		public string Label { get; set; }

		[XmlAttribute(AttributeName = "value")]
		public string Value { get; set; }

		[XmlAttribute(AttributeName = "type")]
		public string Type { get; set; }

		/// <summary>
		/// XmlSerializer reads these bool attributes only as true, false, 1 or 0. Any other text
		/// makes deserialization fail, and a missing attribute leaves the value false.
		/// </summary>
		[XmlAttribute(AttributeName = "isTelephone")]
		public bool IsTelephone { get; set; }

		[XmlAttribute(AttributeName = "isUrl")]
		public bool IsUrl { get; set; }

		[XmlAttribute(AttributeName = "isEmail")]
		public bool IsEmail { get; set; }

		[XmlAttribute(AttributeName = "isHtmlField")]
		public bool IsHtmlField { get; set; }

		[XmlAttribute(AttributeName = "isVertical")]
		public bool IsVertical { get; set; }

		[XmlAttribute(AttributeName = "isKeyPeriodField")]
		public bool IsKeyPeriodField { get; set; }

		[XmlAttribute(AttributeName = "exclude")]
		public bool Exclude { get; set; }

		[XmlAttribute(AttributeName = "textPrefix")]
		public string TextPrefix { get; set; }

		[XmlAttribute(AttributeName = "hideWhenEmpty")]
		public bool HideWhenEmpty { get; set; }

		/// <summary>
		/// Repeated view children map straight into this array with no wrapper element. The item
		/// children below work the same way, so a field can nest items that hold further fields.
		/// </summary>
		[XmlElement("view")]
		public EntityView[] Views { get; set; }

		[XmlElement("item")]
		public EntityItem[]  Items { get; set; }
	}
}
