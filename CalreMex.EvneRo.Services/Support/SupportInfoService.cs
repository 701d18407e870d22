/*
 * Fetches support contact details from the server and copies them into the app settings only when
 * they differ from the stored values. The UseJsonApi setting chooses the transport. One option is
 * the communication service, called with the base URL. The other is the XML client, called with
 * the username and an auth token decrypted by the cryptography service; its payload is mapped to
 * the same SupportInfo shape. Both paths meet at one comparison, and settings are saved once,
 * after all five fields are written. The result means "settings were changed", so a failed fetch
 * and an unchanged result both return false.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Attributes;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Services.Support
{
    /// <inheritdoc />
    public class SupportInfoService : ISupportInfoService
    {
        private readonly ICommunicationService communicationService;
        private readonly IXmlHttpClient xmlHttpClient;
        private readonly ICryptographyService cryptographyService;
        private readonly ILoggingService loggingService;
        private readonly ISettingsService settingsService;

        /// <summary>
        /// Initializes a new instance of the <see cref="SupportInfoService"/> class.
        /// </summary>
        /// <param name="communicationService">The communication service.</param>
        /// <param name="xmlHttpClient">The xml http client.</param>
        /// <param name="cryptographyService">The cryptography service.</param>
        /// <param name="settingsService">The settings service.</param>
        /// <param name="loggingService">The logging service.</param>
        public SupportInfoService(ICommunicationService communicationService, IXmlHttpClient xmlHttpClient,
            ICryptographyService cryptographyService, ISettingsService settingsService, ILoggingService loggingService)
        {
            this.communicationService = communicationService;
            this.xmlHttpClient = xmlHttpClient;
            this.cryptographyService = cryptographyService;
            this.settingsService = settingsService;
            this.loggingService = loggingService;
        }

        #region Implementation of ISupportInfoService

        /// <inheritdoc />
        [ContainsLegacyApiCode]
        public async Task<bool> GetSupportInfoAsync(CancellationToken cancellationToken = default)
        {
            // Assigned in exactly one branch below; each branch either sets it or returns early.
            SupportInfo supportInfo;
            if (this.settingsService.AppSettings.UseJsonApi)
            {
                var response = await this.communicationService
                    .GetSupportInfoAsync(this.settingsService.AppSettings.BaseUrl, cancellationToken)
                    .ConfigureAwait(false);
                // HasContent is checked before Content is read, so a failed or empty response logs
                // a warning and returns false without touching settings.
                if (!response.HasContent())
                {
                    this.loggingService.LogWarning(
                        "SIS: Failed to retrieve the support information due to a communication error.");
                    return false;
                }

                supportInfo = response.Content;
            }
            else
            {
                // The stored AuthToken is decrypted on every call and passed directly into the
                // request along with the username.
                var response = await this.xmlHttpClient
                    .GetSupportInfoAsync(this.settingsService.AppSettings.Username,
                        this.cryptographyService.DecryptString(this.settingsService.AppSettings.AuthToken),
                        cancellationToken)
                    .ConfigureAwait(false);
                // The predicate adds a check of the payload's IsSuccess flag, so a response that
                // has content but reports failure is handled like a communication error.
                if (!response.HasContent(x => x.IsSuccess))
                {
                    this.loggingService.LogWarning(
                        "SIS: Failed to retrieve the support information due to a communication error.");
                    return false;
                }

                // ToSupportInfo maps the XML payload to the same type the JSON path returns, so
                // the comparison below serves both transports.
                supportInfo = response.Content.ToSupportInfo();
            }

            // True when any of the five fields differs. The static string.Equals is ordinal and
            // case-sensitive, and it treats two nulls as equal. For example, a stored null Url
            // with a received null Url and identical other fields gives false, while changing only
            // the letter case of the email gives true.
            var hasChanged = !(string.Equals(this.settingsService.AppSettings.SupportText, supportInfo.Message)
                               && string.Equals(this.settingsService.AppSettings.SupportContact,
                                   supportInfo.ContactName)
                               && string.Equals(this.settingsService.AppSettings.SupportEmail, supportInfo.Email)
                               && string.Equals(this.settingsService.AppSettings.SupportPhone, supportInfo.Phone))
                             || !string.Equals(this.settingsService.AppSettings.SupportUrl, supportInfo.Url);
            // An unchanged result returns false, the same value as a failed fetch. Only the log
            // entry tells the two apart.
            if (!hasChanged)
            {
                this.loggingService.LogInformation(
                    "SIS: Successfully checked the support information. The values not changed.");
                return false;
            }

            // All five fields are overwritten, including those that already match, before the
            // single save.
            this.settingsService.AppSettings.SupportText = supportInfo.Message;
            this.settingsService.AppSettings.SupportContact = supportInfo.ContactName;
            this.settingsService.AppSettings.SupportEmail = supportInfo.Email;
            this.settingsService.AppSettings.SupportPhone = supportInfo.Phone;
            this.settingsService.AppSettings.SupportUrl = supportInfo.Url;
            // One save after all five assignments persists them together, rather than one save per
            // field.
            await this.settingsService.SaveAppSettingsAsync().ConfigureAwait(false);

            this.loggingService.LogInformation("SIS: Successfully updated the support information.");
            return true;
        }

        #endregion
    }
}
