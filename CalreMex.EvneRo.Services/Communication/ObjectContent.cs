/*
 * Wraps a value as HTTP content that the given formatter's serializer writes straight into the
 * request stream, labelled with the formatter's media type and its encoding's web name as charset.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Services.Communication
{
	public class ObjectContent<T> : HttpContent
	{
		private readonly T content;
		private readonly MediaTypeFormatter formatter;

		public ObjectContent(T content, MediaTypeFormatter formatter)
		{
			this.content = content;
			this.formatter = formatter ?? throw new ArgumentNullException(nameof(formatter));
			Headers.ContentType = new MediaTypeHeaderValue(formatter.MediaType)
			{
				CharSet = formatter.Encoding.WebName
			};
		}

		protected override Task SerializeToStreamAsync(Stream stream, TransportContext context)
		{
			formatter.Serializer.Serialize(stream, content);
			return Task.FromResult<object>(null);
		}

		protected override bool TryComputeLength(out long length)
		{
			// The length is unknown until serialization runs, so no Content-Length is computed up
			// front.
			length = -1;
			return false;
		}
	}
}
