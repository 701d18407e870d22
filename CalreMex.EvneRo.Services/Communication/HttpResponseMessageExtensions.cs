using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;

namespace CalreMex.EvneRo.Services.Communication
{
	/// <summary>
	/// Turns an HTTP reply into the app's NetworkResponse: 2xx is Success, 401 and 403 are
	/// AuthenticationError, 5xx is WebServiceError and any other status is CommunicationError.
	/// </summary>
	public static class HttpResponseMessageExtensions
	{
		/// <summary>
		/// Reads the body with the formatter's serializer; when T is Stream the body stream itself
		/// is returned (attachments), and the response owning it disposes it.
		/// </summary>
		public static async Task<T> ReadAsync<T>(this HttpResponseMessage response, MediaTypeFormatter formatter)
		{
			if (response.Content == null)
			{
				return default;
			}

			var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
			if (typeof(T) == typeof(Stream))
			{
				return (T)(object)stream;
			}

			using (stream)
			{
				return formatter.Serializer.Deserialize<T>(stream);
			}
		}

		public static NetworkResponse ToNetworkResponse(this HttpResponseMessage response) =>
			new NetworkResponse(response.IsSuccessStatusCode, response.StatusCode, GetStatus(response.StatusCode), response.ReasonPhrase, GetHeaders(response));

		public static NetworkResponse<T> ToNetworkResponse<T>(this HttpResponseMessage response, T content)
			where T : class =>
			new NetworkResponse<T>(response.IsSuccessStatusCode, response.StatusCode, GetStatus(response.StatusCode), response.ReasonPhrase, GetHeaders(response), content);

		public static NetworkResponse<T, E> ToNetworkResponse<T, E>(this HttpResponseMessage response, T content, E error)
			where T : class
			where E : class =>
			new NetworkResponse<T, E>(response.IsSuccessStatusCode, response.StatusCode, GetStatus(response.StatusCode), response.ReasonPhrase, GetHeaders(response), content, error);

		private static NetworkResponseStatus GetStatus(HttpStatusCode statusCode)
		{
			var code = (int)statusCode;
			if (code >= 200 && code < 300)
			{
				return NetworkResponseStatus.Success;
			}

			if (statusCode == HttpStatusCode.Unauthorized || statusCode == HttpStatusCode.Forbidden)
			{
				return NetworkResponseStatus.AuthenticationError;
			}

			return code >= 500 ? NetworkResponseStatus.WebServiceError : NetworkResponseStatus.CommunicationError;
		}

		// Response and content headers together, e.g. Content-Type of an attachment.
		private static IDictionary<string, IEnumerable<string>> GetHeaders(HttpResponseMessage response)
		{
			var headers = response.Headers.AsEnumerable();
			if (response.Content != null)
			{
				headers = headers.Concat(response.Content.Headers);
			}

			return headers.GroupBy(h => h.Key).ToDictionary(g => g.Key, g => g.SelectMany(h => h.Value));
		}
	}
}
