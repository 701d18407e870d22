/*
 * Sends HTTP requests through one HttpClient owned by the instance and turns the replies into
 * NetworkResponse objects, logging a numbered start line and end line for each request. Subclasses
 * build the base message through the abstract GetApiRequest. The generic GetApiRequest attaches a
 * body serialized with the shared formatter, and one of the three GetNetworkResponseAsync
 * overloads sends it. Every overload catches send and read failures, logs them as warnings and
 * returns null, so callers must check for null rather than catch.
 */
using CalreMex.EvneRo.Common.Interfaces;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;

namespace CalreMex.EvneRo.Services.Communication
{
    public abstract class BaseHttpClient : IDisposable
    {
        private readonly ILoggingService loggingService;
        private readonly HttpClient httpClient;
        private readonly MediaTypeFormatter mediaTypeFormatter;

        /// <summary>
        /// Last id handed out. It starts at zero, so the first request is logged as 1, and it is
        /// changed only through Interlocked.
        /// </summary>
        private long requestId;

        /// <summary>
        /// Makes Dispose idempotent: a second call returns without touching the HttpClient again.
        /// </summary>
        private bool isDisposed;

        protected BaseHttpClient(ILoggingService loggingService, MediaTypeFormatter mediaTypeFormatter)
        {
            this.loggingService = loggingService;
            this.mediaTypeFormatter = mediaTypeFormatter;

            httpClient = new HttpClient();
        }

        /// <summary>
        /// Subclasses build the message for a method and URI here; the members below only add a
        /// body and send it.
        /// </summary>
        protected abstract HttpRequestMessage GetApiRequest(HttpMethod method, Uri requestUri);

        public void Dispose() => Dispose(disposing: true);

        protected HttpRequestMessage GetApiRequest<T>(HttpMethod method, Uri requestUri, T content)
        {
            var request = GetApiRequest(method, requestUri);
            // The same formatter is passed to ReadAsync when replies are read, so request and
            // response bodies go through one formatter.
            request.Content = new ObjectContent<T>(content, mediaTypeFormatter);
            return request;
        }

        protected async Task<NetworkResponse> GetNetworkResponseAsync(HttpRequestMessage request, CancellationToken cancellationToken = default)
        {
            HttpResponseMessage response = null;

            // Registering before the try means the start line is written even if sending fails,
            // and the finally block always writes a matching completion line for the same id.
            var activityId = RegisterActivity(request?.RequestUri);

            try
            {
                response = await httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Any exception ends up here, including cancellation through the token. The call
                // returns null, and the finally block still logs completion with an empty status
                // because response is still null.
                loggingService.LogWarning($"CS: Error getting network response from {request?.RequestUri.OriginalString}. Error: {e.Message}");
                return null;
            }
            finally
            {
                // StatusCode is an enum, so this logs names such as "OK" or "NotFound" rather than
                // numbers.
                UnregisterActivity(activityId, response?.StatusCode.ToString());
            }

            return response.ToNetworkResponse();
        }

        protected async Task<NetworkResponse<TContent>> GetNetworkResponseAsync<TContent>(HttpRequestMessage request, CancellationToken cancellationToken = default)
            where TContent : class
        {
            NetworkResponse<TContent> networkResponse = null;

            var activityId = RegisterActivity(request?.RequestUri);

            try
            {
                var response = await httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
                // The finally block still runs on this early return and logs the completion with
                // an empty status.
                if (response == null)
                {
                    return null;
                }

                // The body is read as TContent whatever the status code; unlike the two-type
                // overload, there is no separate error type.
                var content = await response.ReadAsync<TContent>(mediaTypeFormatter).ConfigureAwait(false);
                networkResponse = response.ToNetworkResponse(content);
            }
            catch (Exception e)
            {
                loggingService.LogWarning($"CS: Error getting network response from {request?.RequestUri.OriginalString}. Error: {e.Message}");
                return null;
            }
            finally
            {
                // networkResponse stays null when reading the body threw, so a reply that arrived
                // but couldn't be read is logged with an empty status.
                UnregisterActivity(activityId, networkResponse?.StatusCode.ToString());
            }

            return networkResponse;
        }

        protected async Task<NetworkResponse<TContent, TError>> GetNetworkResponseAsync<TContent, TError>(HttpRequestMessage request, CancellationToken cancellationToken = default)
            where TContent : class
            where TError : class
        {
            NetworkResponse<TContent, TError> networkResponse = null;

            var activityId = RegisterActivity(request?.RequestUri);

            try
            {
                var response = await httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
                if (response == null)
                {
                    return null;
                }

                TContent content = null;
                TError error = null;
                // Only one body is read: content for success codes and error otherwise, and the
                // other stays null in the result. For example, a 404 reply gives content null and
                // error read as TError.
                if (response.IsSuccessStatusCode)
                {
                    content = await response.ReadAsync<TContent>(mediaTypeFormatter).ConfigureAwait(false);
                }
                else
                {
                    error = await response.ReadAsync<TError>(mediaTypeFormatter).ConfigureAwait(false);
                }

                networkResponse = response.ToNetworkResponse(content, error);
            }
            catch (Exception e)
            {
                loggingService.LogWarning($"CS: Error getting network response from {request?.RequestUri.OriginalString}. Error: {e.Message}");
                return null;
            }
            finally
            {
                UnregisterActivity(activityId, networkResponse?.StatusCode.ToString());
            }

            return networkResponse;
        }
        
        /// <summary>
        /// Each request takes the id its own increment returned, so concurrent calls never share
        /// one.
        /// </summary>
        private long RegisterActivity(Uri requestUri)
        {
            var activityId = Interlocked.Increment(ref requestId);
           
            loggingService.LogInformation($"CS: Network request {activityId} to {requestUri.OriginalString}");
            return activityId;
        }

        /// <summary>
        /// Only writes the completion log line; no state is kept per id.
        /// </summary>
        private void UnregisterActivity(long activityId, string statusCode) => loggingService.LogInformation($"CS: Network request {activityId} completed with status code {statusCode}");

        private void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }

            // When disposing is false, the HttpClient is left alone, but the instance is still
            // marked disposed.
            if (disposing)
            {
                httpClient.Dispose();
            }

            isDisposed = true;
        }
    }
}
