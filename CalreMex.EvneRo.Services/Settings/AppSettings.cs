/*
 * Holds the app's persisted per-install state: identity, authentication session, server and
 * support details, notification and feature flags, and activity timestamps. SettingsService reads
 * an instance from a JSON file, creates a new one when none can be read, and writes it back after
 * changes. Newtonsoft maps the public properties, so deserialization assigns each one through its
 * setter, and each setter routes through ObservableObject.Set with the property's name. With that
 * serializer's settings, a value equal to its type's default is left out of the file and reads
 * back as that same default.
 */
namespace CalreMex.EvneRo.Services.Settings
{
    using System;
    using CalreMex.EvneRo.Common;
    using CalreMex.EvneRo.Common.Attributes;
    using CalreMex.EvneRo.Common.Interfaces;

    public class AppSettings : ObservableObject, IAppSettings
    {
        /// <summary>
        /// Backing fields start at CLR defaults (null, false, 0, DateTime.MinValue, and the enum
        /// member with value 0), which is also what any member missing from the JSON file keeps.
        /// </summary>
        private string appInstanceId;
        private string authSessionKey;
        private string authToken;
        private DateTime authSessionExpiresAt;
        private DateTime authTokenExpiryTime;
        private AuthType authType;
        private double authValidationInterval;
        private string baseUrl;
        private string brandingColor;
        private bool canCreateIncidents;
        private bool canSendEmailNotifications;
        private bool canSendMobileAppNotifications;
        private bool canSendSmsNotifications;
        private bool canSendVoiceNotifications;
        private bool disableAnalytics;
        private bool disableDownloadingAttachments;
        private bool disableStoringAttachments;
        private bool hasOwnPassword;
        private bool hasSecurePassword;
        private bool hideSideMenuInLandscape;
        private bool isFirstTimeRun;
        private bool isGdprEnabled;
        private bool isLockedOut;
        private bool isMdmRequired;
        private bool isMdmProvisionedBaseUrl;
        private DateTime lastActiveTime;
        private DateTime lastValidationCheckTime;
        private string password;
        private string pushNotificationDeviceToken;
        private string reportedPushNotificationDeviceToken;
        private bool sendToWorkDevicesOnly;
        private string serverCodeBaseVersion;
        private bool shouldReportPushNotificationDeviceToken;
        private string supportContact;
        private string supportEmail;
        private string supportPhone;
        private bool supportsNotificationHistory;
        private string supportText;
        private string supportUrl;
        private bool useJsonApi;
        private double userInactivityTimeout;
        private string userDisplayName;
        private string username;

        /// <summary>
        /// SettingsService generates this as a new Guid string only when no settings can be loaded,
        /// and ResetAppSettingsAsync copies it into the replacement object, so it survives a reset.
        /// </summary>
        public string AppInstanceId
        {
            get => this.appInstanceId;
            // nameof keeps the name passed to Set in step with the property if it is renamed.
            set => this.Set(nameof(this.AppInstanceId), ref this.appInstanceId, value);
        }

        public string AuthSessionKey
        {
            get => this.authSessionKey;
            set => this.Set(nameof(this.AuthSessionKey), ref this.authSessionKey, value);
        }

        /// <summary>
        /// Carries the ContainsLegacyApiCode attribute, like AuthTokenExpiryTime.
        /// </summary>
        [ContainsLegacyApiCode]
        public string AuthToken
        {
            get => this.authToken;
            set => this.Set(nameof(this.AuthToken), ref this.authToken, value);
        }

        /// <summary>
        /// Date values are written and read as UTC by the JSON serializer, so a local time assigned
        /// here is stored converted to UTC.
        /// </summary>
        public DateTime AuthSessionExpiresAt
        {
            get => this.authSessionExpiresAt;
            set => this.Set(nameof(this.AuthSessionExpiresAt), ref this.authSessionExpiresAt, value);
        }

        [ContainsLegacyApiCode]
        public DateTime AuthTokenExpiryTime
        {
            get => this.authTokenExpiryTime;
            set => this.Set(nameof(this.AuthTokenExpiryTime), ref this.authTokenExpiryTime, value);
        }

        /// <summary>
        /// An instance never assigned holds the enum member with value 0, which is then omitted
        /// from the file.
        /// </summary>
        public AuthType AuthType
        {
            get => this.authType;
            set => this.Set(nameof(this.AuthType), ref this.authType, value);
        }

        /// <summary>
        /// The units of this value are not fixed here; it is stored as given.
        /// </summary>
        public double AuthValidationInterval
        {
            get => this.authValidationInterval;
            set => this.Set(nameof(this.AuthValidationInterval), ref this.authValidationInterval, value);
        }

        public string BaseUrl
        {
            get => this.baseUrl;
            set => this.Set(nameof(this.BaseUrl), ref this.baseUrl, value);
        }

        public string BrandingColor
        {
            get => this.brandingColor;
            set => this.Set(nameof(this.BrandingColor), ref this.brandingColor, value);
        }

        public bool CanCreateIncidents
        {
            get => this.canCreateIncidents;
            set => this.Set(nameof(this.CanCreateIncidents), ref this.canCreateIncidents, value);
        }

        public bool CanSendEmailNotifications
        {
            get => this.canSendEmailNotifications;
            set => this.Set(nameof(this.CanSendEmailNotifications), ref this.canSendEmailNotifications, value);
        }

        public bool CanSendMobileAppNotifications
        {
            get => this.canSendMobileAppNotifications;
            set => this.Set(nameof(this.CanSendMobileAppNotifications), ref this.canSendMobileAppNotifications, value);
        }

        public bool CanSendSmsNotifications
        {
            get => this.canSendSmsNotifications;
            set => this.Set(nameof(this.CanSendSmsNotifications), ref this.canSendSmsNotifications, value);
        }

        public bool CanSendVoiceNotifications
        {
            get => this.canSendVoiceNotifications;
            set => this.Set(nameof(this.CanSendVoiceNotifications), ref this.canSendVoiceNotifications, value);
        }

        public bool DisableAnalytics
        {
            get => this.disableAnalytics;
            set => this.Set(nameof(this.DisableAnalytics), ref this.disableAnalytics, value);
        }

        public bool DisableDownloadingAttachments
        {
            get => this.disableDownloadingAttachments;
            set => this.Set(nameof(this.DisableDownloadingAttachments), ref this.disableDownloadingAttachments, value);
        }

        /// <summary>
        /// This class keeps its own copies of the attachment flags, separate from the
        /// managed-configuration flags with the same names.
        /// </summary>
        public bool DisableStoringAttachments
        {
            get => this.disableStoringAttachments;
            set => this.Set(nameof(this.DisableStoringAttachments), ref this.disableStoringAttachments, value);
        }

        public bool HasOwnPassword
        {
            get => this.hasOwnPassword;
            set => this.Set(nameof(this.HasOwnPassword), ref this.hasOwnPassword, value);
        }

        public bool HasSecurePassword
        {
            get => this.hasSecurePassword;
            set => this.Set(nameof(this.HasSecurePassword), ref this.hasSecurePassword, value);
        }

        public bool HideSideMenuInLandscape
        {
            get => this.hideSideMenuInLandscape;
            set => this.Set(nameof(this.HideSideMenuInLandscape), ref this.hideSideMenuInLandscape, value);
        }

        /// <summary>
        /// SettingsService sets this to true only on settings it has just created; the next load
        /// sets it to false and saves, and a reset leaves it false.
        /// </summary>
        public bool IsFirstTimeRun
        {
            get => this.isFirstTimeRun;
            set => this.Set(nameof(this.IsFirstTimeRun), ref this.isFirstTimeRun, value);
        }

        public bool IsGdprEnabled
        {
            get => this.isGdprEnabled;
            set => this.Set(nameof(this.IsGdprEnabled), ref this.isGdprEnabled, value);
        }

        public bool IsLockedOut
        {
            get => this.isLockedOut;
            set => this.Set(nameof(this.IsLockedOut), ref this.isLockedOut, value);
        }

        public bool IsMdmRequired
        {
            get => this.isMdmRequired;
            set => this.Set(nameof(this.IsMdmRequired), ref this.isMdmRequired, value);
        }

        public bool IsMdmProvisionedBaseUrl
        {
            get => this.isMdmProvisionedBaseUrl;
            set => this.Set(nameof(this.IsMdmProvisionedBaseUrl), ref this.isMdmProvisionedBaseUrl, value);
        }

        public DateTime LastActiveTime
        {
            get => this.lastActiveTime;
            set => this.Set(nameof(this.LastActiveTime), ref this.lastActiveTime, value);
        }

        public DateTime LastValidationCheckTime
        {
            get => this.lastValidationCheckTime;
            set => this.Set(nameof(this.LastValidationCheckTime), ref this.lastValidationCheckTime, value);
        }

        /// <summary>
        /// Kept as a plain string property like the other text values, so it is written to the
        /// settings file with them.
        /// </summary>
        public string Password
        {
            get => this.password;
            set => this.Set(nameof(this.Password), ref this.password, value);
        }

        /// <summary>
        /// Like AppInstanceId, this value is carried into the new object by ResetAppSettingsAsync.
        /// </summary>
        public string PushNotificationDeviceToken
        {
            get => this.pushNotificationDeviceToken;
            set => this.Set(nameof(this.PushNotificationDeviceToken), ref this.pushNotificationDeviceToken, value);
        }

        /// <summary>
        /// Not carried over by a reset, so afterwards this is null while
        /// PushNotificationDeviceToken keeps its value.
        /// </summary>
        public string ReportedPushNotificationDeviceToken
        {
            get => this.reportedPushNotificationDeviceToken;
            set => this.Set(nameof(this.ReportedPushNotificationDeviceToken), ref this.reportedPushNotificationDeviceToken, value);
        }

        public bool SendToWorkDevicesOnly
        {
            get => this.sendToWorkDevicesOnly;
            set => this.Set(nameof(this.SendToWorkDevicesOnly), ref this.sendToWorkDevicesOnly, value);
        }

        public string ServerCodeBaseVersion
        {
            get => this.serverCodeBaseVersion;
            set => this.Set(nameof(this.ServerCodeBaseVersion), ref this.serverCodeBaseVersion, value);
        }

        /// <summary>
        /// After a reset this is false, the bool default.
        /// </summary>
        public bool ShouldReportPushNotificationDeviceToken
        {
            get => this.shouldReportPushNotificationDeviceToken;
            set => this.Set(nameof(this.ShouldReportPushNotificationDeviceToken), ref this.shouldReportPushNotificationDeviceToken, value);
        }

        public string SupportContact
        {
            get => this.supportContact;
            set => this.Set(nameof(this.SupportContact), ref this.supportContact, value);
        }

        public string SupportEmail
        {
            get => this.supportEmail;
            set => this.Set(nameof(this.SupportEmail), ref this.supportEmail, value);
        }

        public string SupportPhone
        {
            get => this.supportPhone;
            set => this.Set(nameof(this.SupportPhone), ref this.supportPhone, value);
        }

        public bool SupportsNotificationHistory
        {
            get => this.supportsNotificationHistory;
            set => this.Set(nameof(this.SupportsNotificationHistory), ref this.supportsNotificationHistory, value);
        }

        public string SupportText
        {
            get => this.supportText;
            set => this.Set(nameof(this.SupportText), ref this.supportText, value);
        }

        public string SupportUrl
        {
            get => this.supportUrl;
            set => this.Set(nameof(this.SupportUrl), ref this.supportUrl, value);
        }

        public bool UseJsonApi
        {
            get => this.useJsonApi;
            set => this.Set(nameof(this.UseJsonApi), ref this.useJsonApi, value);
        }

        /// <summary>
        /// The units of this value are not fixed here; it is stored as given.
        /// </summary>
        public double UserInactivityTimeout
        {
            get => this.userInactivityTimeout;
            set => this.Set(nameof(this.UserInactivityTimeout), ref this.userInactivityTimeout, value);
        }

        public string UserDisplayName
        {
            get => this.userDisplayName;
            set => this.Set(nameof(this.UserDisplayName), ref this.userDisplayName, value);
        }

        public string Username
        {
            get => this.username;
            set => this.Set(nameof(this.Username), ref this.username, value);
        }
    }
}
