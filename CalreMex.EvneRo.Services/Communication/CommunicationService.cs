/*
 * Builds and sends the app's JSON web API calls. Each public method picks a verb and path, builds
 * a request whose url is the base url plus ApiPath plus that path, adds the device headers and,
 * for signed-in calls, a bearer token, then passes it to the inherited GetNetworkResponseAsync.
 * The site methods take their url as an argument; every other call reads the saved BaseUrl when
 * the request is made. Callers get the session key from AuthenticateAsync and pass it to each
 * signed-in method; this class does not keep it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Services.Communication
{
    /// <summary>
    /// JSON client for the web API under BaseUrl + ApiPath. Signed-in calls carry the session key
    /// as a bearer token; the device is named by the same headers the XML client sends.
    /// </summary>
    public class CommunicationService : BaseHttpClient, ICommunicationService
    {
        /// <summary>
        /// Given to the formatter with UTF-8, so request bodies are serialized as JSON by the
        /// injected serializer.
        /// </summary>
        private const string ApplicationJsonMediaType = "application/json";
        /// <summary>
        /// The trailing space lets the key be appended directly, so key "abc" becomes "Bearer abc".
        /// </summary>
        private const string BearerScheme = "Bearer ";

        private readonly ISettingsService settingsService;
        private readonly IDeviceInformationService deviceInformationService;

        /// <summary>
        /// The settings and device services are read on every request, not stored as values, so a
        /// changed BaseUrl, ApiPath or culture applies from the next call on.
        /// </summary>
        public CommunicationService(
            ILoggingService loggingService,
            ISettingsService settingsService,
            IDeviceInformationService deviceInformationService,
            IJsonSerializer jsonSerializer) : base(loggingService, new MediaTypeFormatter(jsonSerializer, ApplicationJsonMediaType, Encoding.UTF8))
        {
            this.settingsService = settingsService;
            this.deviceInformationService = deviceInformationService;
        }

        /// <summary>
        /// The site counts as available when it reports itself online within NetworkCheckTimeout
        /// seconds; a BaseUrl that is not an absolute URI counts as unavailable.
        /// </summary>
        public async Task<bool> IsWebServiceAvailableAsync()
        {
            // TryCreate also fails on null or relative text, so no request is sent in those cases.
            if (!Uri.TryCreate(settingsService.AppSettings.BaseUrl, UriKind.Absolute, out var baseUri)) { return false; }

            // NetworkCheckTimeout is in seconds; a value of 5 cancels the token 5 seconds after
            // this line, whether or not the request is still running.
            using (var cancellationTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(settingsService.AppConfiguration.NetworkCheckTimeout)))
            {
                // AbsoluteUri adds a trailing slash to a host-only url, which the plain
                // concatenation in GetRequestUri relies on.
                var response = await GetSiteStatusAsync(baseUri.AbsoluteUri, cancellationTokenSource.Token).ConfigureAwait(false);
                // HasContent with the IsOnline test gives the result.
                return response.HasContent(x => x.IsOnline);
            }
        }

        /// <summary>
        /// The site calls take the url as an argument, so a site can be checked before it is saved.
        /// </summary>
        public Task<NetworkResponse<SiteStatus>> GetSiteStatusAsync(string url, CancellationToken cancellationToken = default)
            => GetNetworkResponseAsync<SiteStatus>(GetApiRequest(HttpMethod.Get, GetRequestUri(url, "site/status")), cancellationToken);

        /// <summary>
        /// Like GetSiteStatusAsync, uses the given base url rather than the saved one, but ApiPath
        /// still comes from the current configuration.
        /// </summary>
        public Task<NetworkResponse<SiteConfig>> GetSiteConfigAsync(string baseUrl, CancellationToken cancellationToken = default)
            => GetNetworkResponseAsync<SiteConfig>(GetApiRequest(HttpMethod.Get, GetRequestUri(baseUrl, "site/config")), cancellationToken);

        public Task<NetworkResponse<SupportInfo>> GetSupportInfoAsync(string baseUrl, CancellationToken cancellationToken = default)
            => GetNetworkResponseAsync<SupportInfo>(GetApiRequest(HttpMethod.Get, GetRequestUri(baseUrl, "site/support")), cancellationToken);

        /// <summary>
        /// The anonymous object is the JSON body; no Authorization header is added, since there is
        /// no session yet.
        /// </summary>
        public Task<NetworkResponse<AuthSession>> AuthenticateAsync(string username, string password, CancellationToken cancellationToken = default)
        {
            var request = GetApiRequest(HttpMethod.Post, GetRequestUri("sessions"), new { Username = username, Password = password });
            return GetNetworkResponseAsync<AuthSession>(request, cancellationToken);
        }

        /// <summary>
        /// Same session endpoint family as the password sign-in, but the body carries only the
        /// single sign-on token.
        /// </summary>
        public Task<NetworkResponse<AuthSession>> AuthenticateAsync(string ssoAuthToken, CancellationToken cancellationToken = default)
        {
            var request = GetApiRequest(HttpMethod.Post, GetRequestUri("sessions/sso"), new { Token = ssoAuthToken });
            return GetNetworkResponseAsync<AuthSession>(request, cancellationToken);
        }

        /// <summary>
        /// The reply holds the same key with a later ExpiresAt.
        /// </summary>
        public Task<NetworkResponse<AuthSession>> ExtendAuthSessionAsync(string authSessionKey, CancellationToken cancellationToken = default)
            => GetNetworkResponseAsync<AuthSession>(GetSignedInRequest(HttpMethod.Put, GetRequestUri("sessions/current"), authSessionKey), cancellationToken);

        /// <summary>
        /// Uses the non-generic response because no body is read back.
        /// </summary>
        public Task<NetworkResponse> DeleteAuthSessionAsync(string authSessionKey, CancellationToken cancellationToken = default)
            => GetNetworkResponseAsync(GetSignedInRequest(HttpMethod.Delete, GetRequestUri("sessions/current"), authSessionKey), cancellationToken);

        public Task<NetworkResponse<User>> GetUserAsync(string authSessionKey, CancellationToken cancellationToken = default)
            => GetNetworkResponseAsync<User>(GetSignedInRequest(HttpMethod.Get, GetRequestUri("user"), authSessionKey), cancellationToken);

        /// <summary>
        /// Sent without a session, carrying only the device headers and the username.
        /// </summary>
        public Task<NetworkResponse> ResetPasswordAsync(string username, CancellationToken cancellationToken = default)
        {
            var request = GetApiRequest(HttpMethod.Post, GetRequestUri("password/reset"), new { Username = username });
            return GetNetworkResponseAsync(request, cancellationToken);
        }

        /// <summary>
        /// A refused change (400) carries the reason in the content's Message; success has no body.
        /// </summary>
        public Task<NetworkResponse<NetworkError>> ChangePasswordAsync(string authSessionKey, string oldPassword, string newPassword,
            CancellationToken cancellationToken = default)
        {
            // GetSignedInRequest builds body-less requests, so calls with a body use the base
            // class's body overload and then add the token separately.
            var request = GetApiRequest(HttpMethod.Put, GetRequestUri("user/password"), new { OldPassword = oldPassword, NewPassword = newPassword });
            AddAuthorization(request, authSessionKey);
            return GetNetworkResponseAsync<NetworkError>(request, cancellationToken);
        }

        /// <summary>
        /// The list endpoint is "plans"; each item is fetched by id with GetDataItemAsync.
        /// </summary>
        public Task<NetworkResponse<IList<DataItemRef>>> GetDataItemRefsAsync(string authSessionKey, CancellationToken cancellationToken = default)
            => GetNetworkResponseAsync<IList<DataItemRef>>(GetSignedInRequest(HttpMethod.Get, GetRequestUri("plans"), authSessionKey), cancellationToken);

        /// <summary>
        /// The int id is appended as is: id 42 gives "plans/42".
        /// </summary>
        public Task<NetworkResponse<DataItem>> GetDataItemAsync(string authSessionKey, int dataItemId, CancellationToken cancellationToken = default)
            => GetNetworkResponseAsync<DataItem>(GetSignedInRequest(HttpMethod.Get, GetRequestUri("plans/" + dataItemId), authSessionKey), cancellationToken);

        /// <summary>
        /// The content is the raw body stream; the response's Content-Type header names its mime
        /// type.
        /// </summary>
        public Task<NetworkResponse<Stream>> GetAttachmentAsync(string authSessionKey, string attachmentId, CancellationToken cancellationToken = default)
            => GetNetworkResponseAsync<Stream>(GetSignedInRequest(HttpMethod.Get, GetRequestUri("attachments/" + Uri.EscapeDataString(attachmentId ?? string.Empty)), authSessionKey), cancellationToken);

        /// <summary>
        /// The body names the push token; the device it belongs to is identified by the X-DeviceId
        /// header from GetApiRequest.
        /// </summary>
        public Task<NetworkResponse> RegisterDeviceTokenAsync(string authSessionKey, string deviceToken, CancellationToken cancellationToken = default)
        {
            var request = GetApiRequest(HttpMethod.Put, GetRequestUri("device/token"), new { DeviceToken = deviceToken });
            AddAuthorization(request, authSessionKey);
            return GetNetworkResponseAsync(request, cancellationToken);
        }

        /// <summary>
        /// No session is needed: the server finds the device by its X-DeviceId header.
        /// </summary>
        public Task<NetworkResponse> DeregisterDeviceTokenAsync(CancellationToken cancellationToken = default)
            => GetNetworkResponseAsync(GetApiRequest(HttpMethod.Delete, GetRequestUri("device/token")), cancellationToken);

        /// <summary>
        /// The five booleans are copied unchanged into the request body; this method does not check
        /// that any channel is chosen or that recipients is non-empty.
        /// </summary>
        public Task<NetworkResponse> SendNotificationAsync(string authSessionKey, IList<string> recipients, string message, bool sendMobileAppNotification,
            bool sendSmsNotification, bool sendEmailNotification, bool sendVoiceNotification, bool sendToWorkDevicesOnly, CancellationToken cancellationToken = default)
        {
            var content = new SendNotificationRequest
            {
                Recipients = recipients,
                Message = message,
                SendMobileAppNotification = sendMobileAppNotification,
                SendSmsNotification = sendSmsNotification,
                SendEmailNotification = sendEmailNotification,
                SendVoiceNotification = sendVoiceNotification,
                SendToWorkDevicesOnly = sendToWorkDevicesOnly
            };

            var request = GetApiRequest(HttpMethod.Post, GetRequestUri("notifications"), content);
            AddAuthorization(request, authSessionKey);
            return GetNetworkResponseAsync(request, cancellationToken);
        }

        public Task<NetworkResponse<MessageBox>> GetMessageBoxAsync(string authSessionKey, int? limit = null, CancellationToken cancellationToken = default)
        {
            // A null limit adds no query; limit 20 gives "messages?limit=20". The value is not
            // range-checked.
            var query = limit.HasValue ? "?limit=" + limit.Value : string.Empty;
            return GetNetworkResponseAsync<MessageBox>(GetSignedInRequest(HttpMethod.Get, GetRequestUri("messages" + query), authSessionKey), cancellationToken);
        }

        /// <summary>
        /// The whole list is serialized as the JSON body in a single POST.
        /// </summary>
        public Task<NetworkResponse> SetMessageBoxReadStatusAsync(string authSessionKey, IList<MessageReadStatus> messageReadStatuses, CancellationToken cancellationToken = default)
        {
            var request = GetApiRequest(HttpMethod.Post, GetRequestUri("messages/read-status"), messageReadStatuses);
            AddAuthorization(request, authSessionKey);
            return GetNetworkResponseAsync(request, cancellationToken);
        }

        public Task<NetworkResponse<MessageFolder>> GetMessageFolderAsync(string authSessionKey, MessageFolderType type, int? offset = null, int? limit = null, CancellationToken cancellationToken = default)
        {
            // Only the parameters that have values are joined, so the "?" and "&" appear only when
            // needed.
            var query = new List<string>();
            if (offset.HasValue) { query.Add("offset=" + offset.Value); }
            if (limit.HasValue) { query.Add("limit=" + limit.Value); }

            // The folder type's enum name becomes a path segment; offset 10 and limit 5 give
            // "messages/<name>?offset=10&limit=5", and limit alone gives "?limit=5".
            var path = "messages/" + type + (query.Count > 0 ? "?" + string.Join("&", query) : string.Empty);
            return GetNetworkResponseAsync<MessageFolder>(GetSignedInRequest(HttpMethod.Get, GetRequestUri(path), authSessionKey), cancellationToken);
        }

        /// <summary>
        /// Every request names the device the way the XML client does; the header names come from
        /// RequestHeaders.
        /// </summary>
        protected override HttpRequestMessage GetApiRequest(HttpMethod method, Uri requestUri)
        {
            // Collected into RequestHeaders first so the values line up with the header-name
            // constants used below; CultureInfo.ToString gives the culture name, such as "en-US".
            var headers = new RequestHeaders
            {
                AcceptLanguage = deviceInformationService.CurrentCultureInfo.ToString(),
                DeviceId = settingsService.AppSettings.AppInstanceId,
                DeviceOsType = deviceInformationService.PlatformType.ToString(),
                DeviceOsVersion = deviceInformationService.OperatingSystemVersion,
                CodeBaseVersion = deviceInformationService.CodeBaseVersion
            };

            // The url has already been built by GetRequestUri; this method adds headers only and
            // never touches the body.
            var request = new HttpRequestMessage(method, requestUri);
            // Headers.Add validates values and throws on ones it cannot parse, unlike the
            // unvalidated add used for Authorization.
            request.Headers.Add(RequestHeaders.AcceptLanguageHeaderName, headers.AcceptLanguage);
            request.Headers.Add(RequestHeaders.DeviceIdHeaderName, headers.DeviceId);
            request.Headers.Add(RequestHeaders.DeviceOsTypeHeaderName, headers.DeviceOsType);
            request.Headers.Add(RequestHeaders.DeviceOsVersionHeaderName, headers.DeviceOsVersion);
            request.Headers.Add(RequestHeaders.CodeBaseVersionHeaderName, headers.CodeBaseVersion);

            return request;
        }

        /// <summary>
        /// A request without a body, signed in with the session key.
        /// </summary>
        private HttpRequestMessage GetSignedInRequest(HttpMethod method, Uri requestUri, string authSessionKey)
        {
            // Starts from the overridden GetApiRequest so signed-in calls carry the same device
            // headers as anonymous ones.
            var request = GetApiRequest(method, requestUri);
            AddAuthorization(request, authSessionKey);
            return request;
        }

        private static void AddAuthorization(HttpRequestMessage request, string authSessionKey)
        {
            // TryAddWithoutValidation skips header parsing, so the key is sent exactly as given
            // after the "Bearer " prefix.
            request.Headers.TryAddWithoutValidation(RequestHeaders.AuthorizationHeaderName, BearerScheme + authSessionKey);
        }

        /// <summary>
        /// Reads the saved BaseUrl at call time; only the site methods bypass it with an explicit
        /// url.
        /// </summary>
        private Uri GetRequestUri(string apiMethod) => GetRequestUri(settingsService.AppSettings.BaseUrl, apiMethod);

        /// <summary>
        /// Plain concatenation, as in the XML client: the base url ends in "/" and ApiPath does too.
        /// </summary>
        private Uri GetRequestUri(string baseUrl, string apiMethod) => new Uri(baseUrl + settingsService.AppConfiguration.ApiPath + apiMethod);
    }
}
