/*
 * Network contract for the server. Every call but one returns a NetworkResponse, typed where a
 * body is expected, and accepts an optional CancellationToken. Site calls take a URL. Most user,
 * data and message calls take an auth session key, and AuthenticateAsync and
 * ExtendAuthSessionAsync return an AuthSession.
 */
using CalreMex.EvneRo.Common.Entities;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface ICommunicationService
    {
        /// <summary>
        /// Returns a plain bool rather than a NetworkResponse and takes no cancellation token.
        /// </summary>
        Task<bool> IsWebServiceAvailableAsync();

        Task<NetworkResponse<SiteStatus>> GetSiteStatusAsync(string url, CancellationToken cancellationToken = default);
        Task<NetworkResponse<SiteConfig>> GetSiteConfigAsync(string baseUrl, CancellationToken cancellationToken = default);
        Task<NetworkResponse<SupportInfo>> GetSupportInfoAsync(string baseUrl, CancellationToken cancellationToken = default);

        /// <summary>
        /// There are two overloads: user name and password, or a single sign-on token. Both yield
        /// an AuthSession.
        /// </summary>
        Task<NetworkResponse<AuthSession>> AuthenticateAsync(string username, string password, CancellationToken cancellationToken = default);
        Task<NetworkResponse<AuthSession>> AuthenticateAsync(string ssoAuthToken, CancellationToken cancellationToken = default);
        Task<NetworkResponse<AuthSession>> ExtendAuthSessionAsync(string authSessionKey, CancellationToken cancellationToken = default);
        Task<NetworkResponse> DeleteAuthSessionAsync(string authSessionKey, CancellationToken cancellationToken = default);

        Task<NetworkResponse<User>> GetUserAsync(string authSessionKey, CancellationToken cancellationToken = default);
        /// <summary>
        /// Needs no session key, only the user name.
        /// </summary>
        Task<NetworkResponse> ResetPasswordAsync(string username, CancellationToken cancellationToken = default);
        Task<NetworkResponse<NetworkError>> ChangePasswordAsync(string authSessionKey, string oldPassword, string newPassword,
            CancellationToken cancellationToken = default);

        Task<NetworkResponse<IList<DataItemRef>>> GetDataItemRefsAsync(string authSessionKey, CancellationToken cancellationToken = default);
        Task<NetworkResponse<DataItem>> GetDataItemAsync(string authSessionKey, int dataItemId, CancellationToken cancellationToken = default);
        Task<NetworkResponse<Stream>> GetAttachmentAsync(string authSessionKey, string attachmentId, CancellationToken cancellationToken = default);        
        
        Task<NetworkResponse> RegisterDeviceTokenAsync(string authSessionKey, string deviceToken, CancellationToken cancellationToken = default);
        /// <summary>
        /// Unlike RegisterDeviceTokenAsync, this call takes neither a session key nor a device
        /// token.
        /// </summary>
        Task<NetworkResponse> DeregisterDeviceTokenAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// The four send flags and the work-devices flag come alongside the same recipient list and
        /// message text.
        /// </summary>
        Task<NetworkResponse> SendNotificationAsync(string authSessionKey, IList<string> recipients, string message, bool sendMobileAppNotification,
            bool sendSmsNotification, bool sendEmailNotification, bool sendVoiceNotification, bool sendToWorkDevicesOnly, CancellationToken cancellationToken = default);

        /// <summary>
        /// The offset and limit values here and in GetMessageFolderAsync are optional and are null
        /// when not given.
        /// </summary>
        Task<NetworkResponse<MessageBox>> GetMessageBoxAsync(string authSessionKey, int? limit = null, CancellationToken cancellationToken = default);
        Task<NetworkResponse> SetMessageBoxReadStatusAsync(string authSessionKey, IList<MessageReadStatus> messageReadStatuses, CancellationToken cancellationToken = default);
        Task<NetworkResponse<MessageFolder>> GetMessageFolderAsync(string authSessionKey, MessageFolderType type, int? offset = null, int? limit = null, CancellationToken cancellationToken = default);
    }
}
