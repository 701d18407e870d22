using System.Collections.Generic;
using System.Net;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to network response.
    /// </summary>
    public class NetworkResponse
    {
        /// <summary>
        /// Instantiates a success <see cref="NetworkResponse"/>.
        /// </summary>
        public static NetworkResponse Success => new NetworkResponse(true, HttpStatusCode.OK, NetworkResponseStatus.Success, null, null);

        /// <summary>
        /// Instantiates the <see cref="NetworkResponse"/> class.
        /// </summary>
        /// <param name="isSuccessful">Identifies if the request was successful.</param>
        /// <param name="statusCode">Identifies the status code of the response.</param>
        /// <param name="status">Identifies the status of the response.</param>
        /// <param name="statusPhrase">Identifies the status phrase of the response.</param>
        /// <param name="headers">Identifies the headers of the response.</param>
        public NetworkResponse(bool isSuccessful, HttpStatusCode statusCode, NetworkResponseStatus status, string statusPhrase, IDictionary<string, IEnumerable<string>> headers)
        {
            // Nothing ties isSuccessful to statusCode or status; callers must keep them
            // consistent. headers may be null, and every factory here passes null.
            IsSuccessful = isSuccessful;
            StatusCode = statusCode;
            Status = status;
            StatusPhrase = statusPhrase;
            Headers = headers;
        }

        /// <summary>
        /// Identifies if the request was successful.
        /// </summary>
        public bool IsSuccessful { get; }

        /// <summary>
        /// Identifies the status code of the response.
        /// </summary>
        public HttpStatusCode StatusCode { get; }

        /// <summary>
        /// Identifies the status of the response.
        /// </summary>
        public NetworkResponseStatus Status { get; }

        /// <summary>
        /// Identifies the status phrase of the response.
        /// </summary>
        public string StatusPhrase { get; }

        /// <summary>
        /// Identifies the headers of the response.
        /// </summary>
        public IDictionary<string, IEnumerable<string>> Headers { get; }

        /// <summary>
        /// Gets a success network response.
        /// </summary>
        /// <returns>A <see cref="NetworkResponse"/> indicating success.</returns>
        public static NetworkResponse GetSuccess()
        {
            // Unlike the Success property, this sets StatusPhrase to "OK", the enum name; Success
            // leaves it null. Both build a new instance on each call.
            return new NetworkResponse(true, HttpStatusCode.OK, NetworkResponseStatus.Success, HttpStatusCode.OK.ToString(), null);
        }

        /// <summary>
        /// Gets a a failed network response.
        /// </summary>
        /// <returns>A <see cref="NetworkResponse"/> indicating failure.</returns>
        public static NetworkResponse GetFailure()
        {
            // The phrase here is the status code name "NotFound", whereas the generic
            // parameterless GetFailure uses the status name "CommunicationError".
            return new NetworkResponse(false, HttpStatusCode.NotFound, NetworkResponseStatus.CommunicationError, HttpStatusCode.NotFound.ToString(), null);
        }
    }

    /// <summary>
    /// Provides access to network response.
    /// </summary>
    /// <typeparam name="TContent">Specifies the content type.</typeparam>
    /// <typeparam name="TError">Specifies the error type.</typeparam>
    public class NetworkResponse<TContent, TError> : NetworkResponse, System.IDisposable
        where TContent : class
        where TError : class
    {
        /// <summary>
        /// Specifies if the content has been disposed.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// Instantiates the <see cref="NetworkResponse"/> class.
        /// </summary>
        /// <param name="isSuccessful">Identifies if the request was successful.</param>
        /// <param name="statusCode">Identifies the status code of the response.</param>
        /// <param name="status">Identifies the status of the response.</param>
        /// <param name="statusPhrase">Identifies the status phrase of the response.</param>
        /// <param name="headers">Identifies the headers of the response.</param>
        /// <param name="content">Identifies the content of the response.</param>
        /// <param name="error">Identifies the error of the response.</param>
        public NetworkResponse(bool isSuccessful, HttpStatusCode statusCode, NetworkResponseStatus status, string statusPhrase, IDictionary<string, IEnumerable<string>> headers, TContent content, TError error)
            : base(isSuccessful, statusCode, status, statusPhrase, headers)
        {
            // Content and error may both be set or both be null; nothing checks them against
            // IsSuccessful.
            Content = content;
            Error = error;
        }

        /// <summary>
        /// Identifies the content of the response.
        /// </summary>
        public TContent Content { get; private set; }

        /// <summary>
        /// Identifies the error of the response.
        /// </summary>
        public TError Error { get; private set; }

        /// <summary>
        /// Disposes the resources held by this instance.
        /// </summary>
        public void Dispose() => Dispose(true);

        /// <summary>
        /// Disposes the resources held by this instance.
        /// </summary>
        /// <param name="disposing">Identifies if this instance is being explicitly diposed.</param>
        private void Dispose(bool disposing)
        {
            // A second Dispose call does nothing, even when the first one disposed nothing because
            // Content was not disposable.
            if (!isDisposed)
            {
                // Only Dispose() calls this, always with true, and there is no finalizer, so this
                // branch always runs on the first call.
                if (disposing)
                {
                    // Content and Error are cleared only when Content is disposable; otherwise
                    // both stay readable after Dispose. Error itself is never disposed, and a null
                    // Content fails the type test.
                    if (Content is System.IDisposable disposableContent)
                    {
                        disposableContent.Dispose();
                        Content = null;
                        Error = null;
                    }
                }
                // Set even when nothing was disposed, so later calls are skipped.
                isDisposed = true;
            }
        }
    }

    /// <summary>
    /// Provides access to network response.
    /// </summary>
    /// <typeparam name="TContent">Specifies the content type.</typeparam>
    public class NetworkResponse<TContent> : NetworkResponse, System.IDisposable
        where TContent : class
    {
        /// <summary>
        /// Specifies if the content has been disposed.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// Instantiates the <see cref="NetworkResponse"/> class.
        /// </summary>
        /// <param name="isSuccessful">Identifies if the request was successful.</param>
        /// <param name="statusCode">Identifies the status code of the response.</param>
        /// <param name="status">Identifies the status of the response.</param>
        /// <param name="statusPhrase">Identifies the status phrase of the response.</param>
        /// <param name="headers">Identifies the headers of the response.</param>
        /// <param name="content">Identifies the content of the response.</param>
        public NetworkResponse(bool isSuccessful, HttpStatusCode statusCode, NetworkResponseStatus status, string statusPhrase, IDictionary<string, IEnumerable<string>> headers, TContent content)
            : base(isSuccessful, statusCode, status, statusPhrase, headers)
        {
            // null content is allowed; both failure factories pass null.
            Content = content;
        }

        /// <summary>
        /// Identifies the content of the response.
        /// </summary>
        public TContent Content { get; private set; }

        /// <summary>
        /// Gets a successful network response.
        /// </summary>
        /// <param name="content">The content to store in the response.</param>
        /// <returns>A <see cref="NetworkResponse"/> indicating success.</returns>
        public static NetworkResponse<TContent> GetSuccess(TContent content)
        {
            // StatusPhrase becomes "OK", the enum name, not a phrase received from a server.
            return new NetworkResponse<TContent>(true, HttpStatusCode.OK, NetworkResponseStatus.Success, HttpStatusCode.OK.ToString(), null, content);
        }

        /// <summary>
        /// Gets a failed network response.
        /// </summary>
        /// <returns>A <see cref="NetworkResponse"/> indicating failure.</returns>
        public static NetworkResponse<TContent> GetFailure()
        {
            // StatusPhrase is the status name "CommunicationError", not the HTTP code name used by
            // the non-generic GetFailure.
            return new NetworkResponse<TContent>(false, HttpStatusCode.NotFound, NetworkResponseStatus.CommunicationError, NetworkResponseStatus.CommunicationError.ToString(), null, null);
        }

        /// <summary>
        /// Gets a failed network response.
        /// </summary>
        /// <param name="statusCode">Specifies the status code.</param>
        /// <param name="status">Specifies the status.</param>
        /// <returns>A <see cref="NetworkResponse"/> indicating failure.</returns>
        public static NetworkResponse<TContent> GetFailure(HttpStatusCode statusCode, NetworkResponseStatus status)
        {
            // StatusPhrase is derived from status, e.g. CommunicationError gives
            // "CommunicationError". statusCode is stored as given, even a 2xx code, while
            // IsSuccessful stays false.
            return new NetworkResponse<TContent>(false, statusCode, status, status.ToString(), null, null);
        }

        /// <summary>
        /// Disposes the resources held by this instance.
        /// </summary>
        public void Dispose() => Dispose(true);

        /// <summary>
        /// Disposes the resources held by this instance.
        /// </summary>
        /// <param name="disposing">Identifies if this instance is being explicitly diposed.</param>
        private void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                if (disposing)
                {
                    // Content is cleared only when it was disposable; a non-disposable Content
                    // stays readable after Dispose.
                    if (Content is System.IDisposable disposableContent)
                    {
                        disposableContent.Dispose();
                        Content = null;
                    }
                }
                isDisposed = true;
            }
        }
    }
}
