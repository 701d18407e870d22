/*
 * One section of an entity, with its id, identifier, title, its form and notification flags, and
 * repeated view and item children.
 */
using System.Xml.Serialization;

namespace CalreMex.EvneRo.Common.Entities
{
	[XmlRoot(ElementName = "section")]
	public class EntitySection
	{
		/// <summary>
		/// Read from a child element named Id, not from an attribute like the other scalar members.
		/// </summary>
		[XmlElement("Id")]
		public string Id { get; set; }

		[XmlAttribute(AttributeName = "identifier")]
		public string Identifier { get; set; }

		[XmlAttribute(AttributeName = "title")]
		public string Title { get; set; }

		[XmlIgnore]
		public bool IsNotificationSection { get; set; }

		[XmlAttribute(AttributeName = "isNotificationSection")]
		public string IsNotificationSectionString
		{
			get { return IsNotificationSection.ToString(); }
			// bool.TryParse ignores case, so "true" or "TRUE" set the flag, while "1" or empty
			// text give false without an error. The getter writes True or False.
			set { bool isNotificationSection; IsNotificationSection = bool.TryParse(value, out isNotificationSection) && isNotificationSection; }
		}

		[XmlAttribute(AttributeName = "isFormView")]
		public bool IsFormView { get; set; }

		[XmlElement("view")]
		public EntityView[] Views { get; set; }

		[XmlElement("item")]
		public EntityItem[] Items { get; set; }
	}
}
