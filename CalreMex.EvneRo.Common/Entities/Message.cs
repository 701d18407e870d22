/*
 * A message with a subject, text, links to an entity and a section, and a read flag. The static
 * Comparer counts two messages as equal when Id and IsRead match, ignoring text and dates, so a
 * change in read state makes them differ.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CalreMex.EvneRo.Common.Entities
{
	public class Message
	{
		public static readonly IEqualityComparer<Message> Comparer = new MessageComparer();

		public int Id { get; set; }
		public DateTime CreatedDate { get; set; }
		public string Subject { get; set; }
		public string Text { get; set; }
		public string EntityId { get; set; }
		public string SectionId { get; set; }
		public bool IsRead { get; set; }

		/// <summary>
		/// Not written to JSON. ToLocalTime treats an Unspecified CreatedDate as UTC.
		/// </summary>
		[JsonIgnore]
		public DateTime LocalCreatedDate => CreatedDate.ToLocalTime();

		public Message ShallowCopy() => (Message)MemberwiseClone();
	}

	internal class MessageComparer : IEqualityComparer<Message>
	{
		public bool Equals(Message x, Message y)
			=> Object.Equals(x?.Id, y?.Id) && Object.Equals(x?.IsRead, y?.IsRead);

		public int GetHashCode(Message obj)
		{
			int hash = 17;
			// For Id 5 with IsRead true, the hash is 17 * 23 = 391, plus 5, plus 1, giving 397.
			hash = hash * 23 + obj.Id.GetHashCode() + obj.IsRead.GetHashCode();
			return hash;
		}
	}
}
