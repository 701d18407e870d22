using System.Text;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Services.Communication
{
	/// <summary>
	/// Pairs a serializer with the media type and character set it writes, for request bodies
	/// (ObjectContent) and for reading replies.
	/// </summary>
	public class MediaTypeFormatter
	{
		public MediaTypeFormatter(ISerializer serializer, string mediaType, Encoding encoding)
		{
			Serializer = serializer;
			MediaType = mediaType;
			Encoding = encoding;
		}

		public ISerializer Serializer { get; }

		public string MediaType { get; }

		public Encoding Encoding { get; }
	}
}
