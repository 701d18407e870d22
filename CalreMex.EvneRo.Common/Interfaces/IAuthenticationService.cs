/*
 * Authentication contract: connecting to a site, signing in with credentials or an external token,
 * locking the session, signing out, and resetting or changing the password.
 */
using System;
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IAuthenticationService
    {
        bool IsFirstSignIn { get; }
        bool IsAuthenticated { get; }
        TimeSpan UserInactivityTimeout { get; }

        /// <summary>
        /// Raised whenever the authentication status changes.
        /// </summary>
        event EventHandler<AuthenticationServiceStatusChangedEventArgs> StatusChanged;
        /// <summary>
        /// The flag says whether the base URL came from MDM provisioning, matching
        /// IsMdmProvisionedBaseUrl in the settings.
        /// </summary>
        Task<bool> ConnectToSiteAsync(string baseUrl, bool isMdmProvisionedBaseUrl);
        Task<bool> AuthenticateInternallyAsync(string username, string password);
        Task<bool> AuthenticateExternallyAsync(string authToken);
        Task LockSessionAsync();
        Task SignOutAsync();
        Task<bool> ResetPasswordAsync(string username);
        Task<bool> ChangePasswordAsync(string oldPassword, string newPassword, string confirmedPassword, bool isPasswordSet);
        Task ValidateUserAsync();
        void ExtendUserSession();
    }
}
