/*
 * App settings exposed as read-write properties with change notification through
 * INotifyPropertyChanged. They cover the site address, the sign-in session, user permissions,
 * flags sent by the server, push notification tokens and support contact details.
 */
using CalreMex.EvneRo.Common.Attributes;
using System;
using System.ComponentModel;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IAppSettings : INotifyPropertyChanged
    {
        string AppInstanceId { get; set; }
        string AuthSessionKey { get; set; }
        /// <summary>
        /// Marked as legacy API code, as AuthTokenExpiryTime is; the session pair beside them is
        /// AuthSessionKey and AuthSessionExpiresAt.
        /// </summary>
        [ContainsLegacyApiCode]
        string AuthToken { get; set; }
        DateTime AuthSessionExpiresAt { get; set; }
        [ContainsLegacyApiCode]
        DateTime AuthTokenExpiryTime { get; set; }
        AuthType AuthType { get; set; }
        double AuthValidationInterval { get; set; }
        string BaseUrl { get; set; }
        string BrandingColor { get; set; }
        bool CanCreateIncidents { get; set; }
        bool CanSendEmailNotifications { get; set; }
        bool CanSendMobileAppNotifications { get; set; }
        bool CanSendSmsNotifications { get; set; }
        bool CanSendVoiceNotifications { get; set; }
        /// <summary>
        /// These flags share their names with attributes of SiteConfigResponse, as do
        /// IsGdprEnabled, IsMdmRequired, BrandingColor and UseJsonApi.
        /// </summary>
        bool DisableAnalytics { get; set; }
        bool DisableDownloadingAttachments { get; set; }
        bool DisableStoringAttachments { get; set; }
        bool HasOwnPassword { get; set; }
        bool HasSecurePassword { get; set; }
        bool HideSideMenuInLandscape { get; set; }
        bool IsFirstTimeRun { get; set; }
        bool IsGdprEnabled { get; set; }
        bool IsLockedOut { get; set; }
        bool IsMdmRequired { get; set; }
        bool IsMdmProvisionedBaseUrl { get; set; }
        DateTime LastActiveTime { get; set; }
        DateTime LastValidationCheckTime { get; set; }
        string Password { get; set; }
        string PushNotificationDeviceToken { get; set; }
        string ReportedPushNotificationDeviceToken { get; set; }
        bool SendToWorkDevicesOnly { get; set; }
        string ServerCodeBaseVersion { get; set; }
        bool ShouldReportPushNotificationDeviceToken { get; set; }
        /// <summary>
        /// The support fields line up with SupportInfo as filled by SupportResponse: text, contact,
        /// email, phone and URL.
        /// </summary>
        string SupportContact { get; set; }
        string SupportEmail { get; set; }
        string SupportPhone { get; set; }
        bool SupportsNotificationHistory { get; set; }
        string SupportText { get; set; }
        string SupportUrl { get; set; }
        bool UseJsonApi { get; set; }
        double UserInactivityTimeout { get; set; }
        string UserDisplayName { get; set; }
        string Username { get; set; }
    }
}
