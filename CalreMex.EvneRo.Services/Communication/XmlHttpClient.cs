/*
 * Talks to a server's XML API over HTTP on top of BaseHttpClient, which is handed an XML formatter
 * using UTF-8. Most calls build their address from the configured BaseUrl plus LegacyApiPath plus
 * an API method name, wrap a request DTO carrying user name and token fields in a POST, and return
 * the typed NetworkResponse from GetNetworkResponseAsync. The site-config call and the base-URL
 * probe take the site address from the caller, and the file download sends a GET to a caller URL
 * that is checked against BaseUrl. Settings are read on every call, so a changed BaseUrl applies
 * to the next request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Attributes;
using CalreMex.EvneRo.Common.Dtos;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Services.Communication
{
	[ContainsLegacyApiCode]
	public class XmlHttpClient : BaseHttpClient, IXmlHttpClient
	{
		private const string ApplicationXmlMediaType = "application/xml";

		/// <summary>
		/// Read on each call rather than cached; supplies BaseUrl, LegacyApiPath, the network-check
		/// timeout and the instance ID header value.
		/// </summary>
		private readonly ISettingsService settingsService;
		/// <summary>
		/// Supplies the culture, platform, OS version and code-base version that GetApiRequest puts
		/// in headers.
		/// </summary>
		private readonly IDeviceInformationService deviceInformationService;

		/// <summary>
		/// The base class receives a formatter built from the injected XML serializer with media
		/// type application/xml and UTF-8 encoding.
		/// </summary>
		public XmlHttpClient(
			ILoggingService loggingService,
			ISettingsService settingsService,
			IDeviceInformationService deviceInformationService,
			IXmlSerializer xmlSerializer) : base(loggingService, new MediaTypeFormatter(xmlSerializer, ApplicationXmlMediaType, Encoding.UTF8))
		{
			this.settingsService = settingsService;
			this.deviceInformationService = deviceInformationService;
		}

		public async Task<bool> IsWebServiceAvailableAsync()
		{
			// Returns false without sending anything when BaseUrl is null, empty or not an
			// absolute URI, such as a host with no scheme.
			if (!Uri.TryCreate(settingsService.AppSettings.BaseUrl, UriKind.Absolute, out var baseUri)) { return false; }

			// The token source cancels after NetworkCheckTimeout seconds, bounding the whole
			// probe; disposing it after the await releases its timer.
			using (var cancellationTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(settingsService.AppConfiguration.NetworkCheckTimeout)))
			{
				// AbsoluteUri is normalized, so a host-only BaseUrl gains a trailing slash before
				// LegacyApiPath is appended, unlike GetRequestUri, which concatenates the raw
				// setting.
				var response = await CheckBaseUrlAsync(baseUri.AbsoluteUri, cancellationTokenSource.Token);
				return response.IsSuccessful();
			}
		}

		public async Task<NetworkResponse> CheckBaseUrlAsync(string url, CancellationToken cancellationToken = default(CancellationToken))
		{
			// A null url yields a null response rather than an exception, so callers must check
			// for null.
			if (url is null) { return null; }

			// Probes the entities method with an empty user name and token;
			// IsWebServiceAvailableAsync uses only whether the response is judged successful.
			var requestUri = new Uri(url + settingsService.AppConfiguration.LegacyApiPath + "entities");

			var content = new EntityListRequest
			{
				Username = string.Empty,
				Token = string.Empty
			};

			var request = GetApiRequest(HttpMethod.Post, requestUri, content);

			return await GetNetworkResponseAsync<EntityListResponse>(request, cancellationToken)
												.ConfigureAwait(false);
		}

		public async Task<NetworkResponse<SiteConfigResponse>> GetSiteConfigAsync(string baseUrl, CancellationToken cancellationToken = default)
		{
			// Uses the caller's baseUrl instead of the stored BaseUrl, so any site can be queried,
			// not only the configured one; a null or relative baseUrl leaves a non-absolute string
			// and new Uri throws UriFormatException.
			var requestUri = new Uri(baseUrl + settingsService.AppConfiguration.LegacyApiPath + "siteconfig");
			// The request body carries no fields set here.
			var content = new SiteConfigRequest();

			var request = GetApiRequest(HttpMethod.Post, requestUri, content);

			return await GetNetworkResponseAsync<SiteConfigResponse>(request, cancellationToken)
												.ConfigureAwait(false);
		}

		public async Task<NetworkResponse<AuthResponse>> AuthenticateAsync(string username,
																			string password,
																			string deviceToken,
																			string deviceType,
																			CancellationToken cancellationToken = default)
		{
			// Credentials and push-device details travel in the XML body of a POST, not in headers
			// or the query string.
			var requestUri = GetRequestUri("auth");
			var content = new AuthRequest
			{
				Username = username,
				Password = password,
				DeviceToken = deviceToken,
				DeviceType = deviceType
			};

			var request = GetApiRequest(HttpMethod.Post, requestUri, content);

			return await GetNetworkResponseAsync<AuthResponse>(request, cancellationToken)
												.ConfigureAwait(false);
		}

		public async Task<NetworkResponse<AuthResponse>> AuthenticateSsoAsync(string authToken,
																			string deviceToken,
																			string deviceType,
																			CancellationToken cancellationToken = default)
		{
			// Same flow as AuthenticateAsync with an SSO token in place of user name and password;
			// both return an AuthResponse.
			var requestUri = GetRequestUri("authsso");
			var content = new AuthSsoRequest
			{
				Token = authToken,
				DeviceToken = deviceToken,
				DeviceType = deviceType
			};

			var request = GetApiRequest(HttpMethod.Post, requestUri, content);

			return await GetNetworkResponseAsync<AuthResponse>(request, cancellationToken)
												.ConfigureAwait(false);
		}

		public async Task<NetworkResponse<RetrievePasswordResponse>> RetrievePasswordAsync(string username,
																							CancellationToken cancellationToken = default)
		{
			var requestUri = GetRequestUri("retrievepassword");
			var content = new RetrievePasswordRequest
			{
				Username = username
			};

			var request = GetApiRequest(HttpMethod.Post, requestUri, content);

			return await GetNetworkResponseAsync<RetrievePasswordResponse>(request, cancellationToken)
												.ConfigureAwait(false);
		}

		public async Task<NetworkResponse<ChangePasswordResponse>> ChangePasswordAsync(string username,
																						string oldPassword,
																						string newPassword,
																						CancellationToken cancellationToken = default)
		{
			var requestUri = GetRequestUri("changepassword");
			var content = new ChangePasswordRequest
			{
				Username = username,
				OldPassword = oldPassword,
				NewPassword = newPassword
			};

			var request = GetApiRequest(HttpMethod.Post, requestUri, content);

			return await GetNetworkResponseAsync<ChangePasswordResponse>(request, cancellationToken)
												.ConfigureAwait(false);
		}

		public async Task<NetworkResponse<EntityListResponse>> GetEntitiesAsync(string username,
																				string token,
																				CancellationToken cancellationToken = default)
		{
			// Posts to the same entities method that CheckBaseUrlAsync probes, but with real
			// credentials.
			var requestUri = GetRequestUri("entities");
			var content = new EntityListRequest
			{
				Username = username,
				Token = token
			};

			var request = GetApiRequest(HttpMethod.Post, requestUri, content);

			return await GetNetworkResponseAsync<EntityListResponse>(request, cancellationToken)
												.ConfigureAwait(false);
		}

		public async Task<NetworkResponse<EntityResponse>> GetEntityAsync(string username,
																			string token,
																			string entityId,
																			CancellationToken cancellationToken = default)
		{
			var requestUri = GetRequestUri("entity");
			var content = new EntityRequest
			{
				Username = username,
				Token = token,
				EntityId = entityId,
			};

			var request = GetApiRequest(HttpMethod.Post, requestUri, content);

			return await GetNetworkResponseAsync<EntityResponse>(request, cancellationToken)
												.ConfigureAwait(false);
		}

		public async Task<NetworkResponse<ValidationResponse>> ValidateAsync(string username,
																				CancellationToken cancellationToken = default)
		{
			var requestUri = GetRequestUri("validate");
			var content = new ValidationRequest
			{
				Username = username
			};

			var request = GetApiRequest(HttpMethod.Post, requestUri, content);

			return await GetNetworkResponseAsync<ValidationResponse>(request, cancellationToken)
												.ConfigureAwait(false);
		}

		public async Task<NetworkResponse<Stream>> GetFileStreamAsync(string url,
																		string username,
																		string token,
																		CancellationToken cancellationToken = default)
		{
			// Assumes url already has a query string, since parameters are joined with '&'; e.g. a
			// url ending 'file?id=7', user 'a b' and token 't' becomes
			// 'file?id=7&user=a%20b&tkn=t'. Spaces are replaced because a raw space makes the
			// well-formed check below fail; the token is appended as given, and a null username
			// throws.
			url += "&user=" + username.Replace(" ", "%20") + "&tkn=" + token;

			var urlIsWellFormed = Uri.IsWellFormedUriString(url, UriKind.Absolute);
			// A malformed URL gives null rather than an exception, so callers must check for null.
			if (!urlIsWellFormed) { return null; }

			// Files are fetched only from the configured BaseUrl's scheme, host and port; any other
			// site, or a BaseUrl that is not an absolute URI, gives null.
			var urlIsOnBaseUrlSite = Uri.TryCreate(settingsService.AppSettings.BaseUrl, UriKind.Absolute, out var baseUri)
				&& Uri.Compare(new Uri(url), baseUri, UriComponents.SchemeAndServer, UriFormat.SafeUnescaped, StringComparison.OrdinalIgnoreCase) == 0;
			if (!urlIsOnBaseUrlSite) { return null; }

			var requestUri = new Uri(url);
			// A GET with no body, built by the header-adding override below.
			var request = GetApiRequest(HttpMethod.Get, requestUri);

			return await GetNetworkResponseAsync<Stream>(request, cancellationToken)
												.ConfigureAwait(false);
		}

		public async Task<NetworkResponse<SupportResponse>> GetSupportInfoAsync(string username,
																				string token,
																				CancellationToken cancellationToken = default)
		{
			var requestUri = GetRequestUri("supportPage");
			var content = new SupportRequest
			{
				Username = username,
				Token = token,
			};

			var request = GetApiRequest(HttpMethod.Post, requestUri, content);

			return await GetNetworkResponseAsync<SupportResponse>(request, cancellationToken)
												.ConfigureAwait(false);
		}

		public async Task<NetworkResponse<RemoveDeviceTokenResponse>> RemoveDeviceTokenAsync(string username,
																			string token,
																			string deviceToken,
																			CancellationToken cancellationToken = default)
		{
			var requestUri = GetRequestUri("removeDeviceToken");
			var content = new RemoveDeviceTokenRequest
			{
				Username = username,
				Token = token,
				DeviceToken = deviceToken,
			};

			var request = GetApiRequest(HttpMethod.Post, requestUri, content);

			return await GetNetworkResponseAsync<RemoveDeviceTokenResponse>(request, cancellationToken)
												.ConfigureAwait(false);
		}

		public async Task<NetworkResponse<NotificationResponse>> SendNotificationsAsync(string username,
																			string token,
																			IList<string> recipients,
																			string message,
																			bool sendToApp,
																			bool sendViaSms,
																			bool sendViaEmail,
																			bool sendToWorkDevicesOnly,
																			CancellationToken cancellationToken = default)
		{
			var requestUri = GetRequestUri("mobileappnotify");
			var content = new NotificationRequest
			{
				Username = username,
				Token = token,
				Recipients = recipients?.ToList(),
				Message = message,
				SendMobileApp = sendToApp,
				SendSms = sendViaSms,
				SendEmail = sendViaEmail,
				WorkDevicesOnly = sendToWorkDevicesOnly,
			};

			var request = GetApiRequest(HttpMethod.Post, requestUri, content);

			return await GetNetworkResponseAsync<NotificationResponse>(request, cancellationToken)
												.ConfigureAwait(false);
		}

		public async Task<NetworkResponse<DeviceTokenResponse>> SetDeviceTokenAsync(string username,
																					string token,
																					string deviceType,
																					string deviceToken,
																					CancellationToken cancellationToken = default)
		{
			var requestUri = GetRequestUri("devicetoken");
			var content = new DeviceTokenRequest
			{
				Username = username,
				Token = token,
				DeviceToken = deviceToken,
				DeviceType = deviceType
			};

			var request = GetApiRequest(HttpMethod.Post, requestUri, content);

			return await GetNetworkResponseAsync<DeviceTokenResponse>(request, cancellationToken)
												.ConfigureAwait(false);
		}

		public async Task<NetworkResponse<SignOutResponse>> SignOutAsync(string username,
																		string token,
																		string deviceToken,
																		CancellationToken cancellationToken = default)
		{
			var requestUri = GetRequestUri("signout");
			var content = new SignOutRequest
			{
				Username = username,
				Token = token,
				DeviceToken = deviceToken,
			};

			var request = GetApiRequest(HttpMethod.Post, requestUri, content);

			return await GetNetworkResponseAsync<SignOutResponse>(request, cancellationToken)
												.ConfigureAwait(false);
		}

		/// <summary>
		/// Adds the five device and client headers to a bare request. The culture value is
		/// CultureInfo.ToString(), its name such as en-US, and the OS type is the PlatformType
		/// member's name; the instance ID is read from settings on every request.
		/// </summary>
		protected override HttpRequestMessage GetApiRequest(HttpMethod method, Uri requestUri)
		{
			var request = new HttpRequestMessage(method, requestUri);
			request.Headers.Add(RequestHeaders.AcceptLanguageHeaderName, deviceInformationService.CurrentCultureInfo.ToString());
			request.Headers.Add(RequestHeaders.DeviceIdHeaderName, settingsService.AppSettings.AppInstanceId);
			request.Headers.Add(RequestHeaders.DeviceOsTypeHeaderName, deviceInformationService.PlatformType.ToString());
			request.Headers.Add(RequestHeaders.DeviceOsVersionHeaderName, deviceInformationService.OperatingSystemVersion);
			request.Headers.Add(RequestHeaders.CodeBaseVersionHeaderName, deviceInformationService.CodeBaseVersion);

			return request;
		}

		private Uri GetRequestUri(string apiMethod)
		{
			return new Uri(settingsService.AppSettings.BaseUrl + settingsService.AppConfiguration.LegacyApiPath + apiMethod);
		}
	}
}
