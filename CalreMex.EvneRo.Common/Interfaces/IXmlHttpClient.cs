/*
 * Client contract for the server web service. Every call returns a task, and every call except the
 * availability check accepts a cancellation token. Results come wrapped in NetworkResponse, typed
 * with a payload for all but the base URL check. The calls that carry a username and token fetch
 * entities, files and support info, send notifications, register or remove device tokens, and sign
 * out. URL checks, site config, authentication and password retrieval take no token.
 */
using CalreMex.EvneRo.Common.Attributes;
using CalreMex.EvneRo.Common.Dtos;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Interfaces
{
    [ContainsLegacyApiCode]
    public interface IXmlHttpClient
    {
        [ContainsLegacyApiCode]
        Task<bool> IsWebServiceAvailableAsync();

        [ContainsLegacyApiCode]
        Task<NetworkResponse> CheckBaseUrlAsync(string url, CancellationToken cancellationToken = default);

        [ContainsLegacyApiCode]
        Task<NetworkResponse<SiteConfigResponse>> GetSiteConfigAsync(string baseUrl, CancellationToken cancellationToken = default);

        /// <summary>
        /// Both authentication calls send the device token and device type with the credentials and
        /// return AuthResponse.
        /// </summary>
        [ContainsLegacyApiCode]
        Task<NetworkResponse<AuthResponse>> AuthenticateAsync(string username, string password, string deviceToken, string deviceType, CancellationToken cancellationToken = default);

        [ContainsLegacyApiCode]
        Task<NetworkResponse<AuthResponse>> AuthenticateSsoAsync(string authToken, string deviceToken, string deviceType, CancellationToken cancellationToken = default);

        [ContainsLegacyApiCode]
        Task<NetworkResponse<RetrievePasswordResponse>> RetrievePasswordAsync(string username, CancellationToken cancellationToken = default);

        [ContainsLegacyApiCode]
        Task<NetworkResponse<ChangePasswordResponse>> ChangePasswordAsync(string username, string oldPassword, string newPassword, CancellationToken cancellationToken = default);

        [ContainsLegacyApiCode]
        Task<NetworkResponse<EntityListResponse>> GetEntitiesAsync(string username, string token, CancellationToken cancellationToken = default);

        [ContainsLegacyApiCode]
        Task<NetworkResponse<EntityResponse>> GetEntityAsync(string username, string token, string entityId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Takes only a username, with no token.
        /// </summary>
        [ContainsLegacyApiCode]
        Task<NetworkResponse<ValidationResponse>> ValidateAsync(string username, CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns the file body as a Stream inside the response wrapper, found by a full URL
        /// rather than an entity id.
        /// </summary>
        [ContainsLegacyApiCode]
        Task<NetworkResponse<Stream>> GetFileStreamAsync(string url, string username, string token, CancellationToken cancellationToken = default);

        [ContainsLegacyApiCode]
        Task<NetworkResponse<SupportResponse>> GetSupportInfoAsync(string username, string token, CancellationToken cancellationToken = default);

        [ContainsLegacyApiCode]
        Task<NetworkResponse<RemoveDeviceTokenResponse>> RemoveDeviceTokenAsync(string username, string token, string deviceToken, CancellationToken cancellationToken = default);

        /// <summary>
        /// The channel flags here are app, SMS and email, plus a switch for work devices only.
        /// </summary>
        [ContainsLegacyApiCode]
        Task<NetworkResponse<NotificationResponse>> SendNotificationsAsync(string username, string token, IList<string> recipients, string message, bool sendToApp, bool sendViaSms, bool sendViaEmail, bool sendToWorkDevicesOnly, CancellationToken cancellationToken = default);

        /// <summary>
        /// The parameters come as deviceType then deviceToken, the reverse of AuthenticateAsync;
        /// both are strings, so swapped arguments still compile.
        /// </summary>
        [ContainsLegacyApiCode]
        Task<NetworkResponse<DeviceTokenResponse>> SetDeviceTokenAsync(string username, string token, string deviceType, string deviceToken, CancellationToken cancellationToken = default);

        [ContainsLegacyApiCode]
        Task<NetworkResponse<SignOutResponse>> SignOutAsync(string username, string token, string deviceToken, CancellationToken cancellationToken = default);
    }
}
