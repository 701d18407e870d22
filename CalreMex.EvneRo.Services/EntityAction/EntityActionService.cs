/*
 * Routes user actions on data items, data fields, messages and notifications to navigation,
 * platform tasks, document handling or the server. The UseJsonApi setting selects both the client
 * used and the credentials sent: the JSON path uses a decrypted session key (plus the app instance
 * id for incidents), the XML path a username and decrypted token. EnsureInternetConnectionAsync
 * guards the server-bound paths and shows a NotConnected alert when the service is unreachable.
 * Failures are reported as popup alerts rather than thrown, and NotifyUsersAsync is the only
 * method that returns a result. Creating a notification falls back to the browser-based incident
 * page when the server version is too old.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Analytics;
using CalreMex.EvneRo.Common.Attributes;
using CalreMex.EvneRo.Common.Dtos;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Exceptions;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Services.EntityAction
{
    public class EntityActionService : IEntityActionService
    {
        /// <summary>
        /// Compared case-insensitively with the first field's MIME type in the private
        /// OpenDocumentAsync to decide whether the value is inline HTML.
        /// </summary>
        private const string TextHtmlMimeType = "text/html";
        /// <summary>
        /// Compared with the Major part of the server version: a server whose Major is 6 takes the
        /// browser incident flow, while 7 or higher opens the in-app notify view.
        /// </summary>
        private const int LowestRequiredVersionForFormNotification = 7;
        private readonly IViewDescriptorFactory viewDescriptorFactory;
        private readonly INavigationService navigationService;
        private readonly IUserInteractionService userInteractionService;
        private readonly IPlatformTaskService platformTaskService;
        private readonly IMessagingService messagingService;
        private readonly ICommunicationService communicationService;
        private readonly IXmlHttpClient xmlHttpClient;
        private readonly ISettingsService settingsService;
        private readonly ICryptographyService cryptographyService;
        private readonly IDocumentHandlingService documentHandlingService;
        private readonly IAnalyticsService analyticsService;

        public EntityActionService(
            IViewDescriptorFactory viewDescriptorFactory,
            INavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPlatformTaskService platformTaskService,
            IMessagingService messagingService,
            ICommunicationService communicationService,
            IXmlHttpClient xmlHttpClient,
            ISettingsService settingsService,
            ICryptographyService cryptographyService,
            IDocumentHandlingService documentHandlingService,
            IAnalyticsService analyticsService)
        {
            this.viewDescriptorFactory = viewDescriptorFactory;
            this.navigationService = navigationService;
            this.userInteractionService = userInteractionService;
            this.platformTaskService = platformTaskService;
            this.messagingService = messagingService;
            this.communicationService = communicationService;
            this.xmlHttpClient = xmlHttpClient;
            this.settingsService = settingsService;
            this.cryptographyService = cryptographyService;
            this.documentHandlingService = documentHandlingService;
            this.analyticsService = analyticsService;
        }

        /// <summary>
        /// Null arguments make this a no-op. Documents are opened directly and never use the
        /// extended path; all other item types navigate to a view built from the new reference and
        /// the extended path.
        /// </summary>
        public async Task OpenDataItemAsync(IDataItem dataItem, DataItemPath currentDataItemPath)
        {
            if (dataItem == null || currentDataItemPath == null)
            {
                return;
            }

            var dataItemRef = new DataItemRef
            {
                Type = dataItem.Type,
                EntityId = dataItem.EntityId,
                Id = dataItem.Id,
                Name = dataItem.Name,
            };

            // The new reference is appended to the object returned by GetShallowCopy rather than
            // to currentDataItemPath itself.
            var newDataItemPath =  currentDataItemPath.GetShallowCopy();
            newDataItemPath.Add(dataItemRef);

            if (dataItemRef.Type  == DataItemType.Document)
            {
                // If the item is not a DataItem the cast yields null, and the private
                // OpenDocumentAsync then finds no MIME type and returns without doing anything.
                await OpenDocumentAsync(dataItem as DataItem);
                return;
            }

            var viewDescriptor = viewDescriptorFactory.GetDataItemViewDescriptor(dataItemRef, newDataItemPath);
            // A null descriptor means the factory has no view for this reference, so nothing
            // happens.
            if (viewDescriptor == null)
            {
                return;
            }

            await navigationService.NavigateAsync(viewDescriptor);
        }

        /// <summary>
        /// Empty or whitespace values are ignored. HTML fields skip the menu and open straight into
        /// the HTML view; document fields (attachments) open through the document handling.
        /// </summary>
        public async Task ActionDataFieldAsync(DataField dataField)
        {
            if (dataField == null || string.IsNullOrWhiteSpace(dataField.Value))
            {
                return;
            }

            // The field type picks which popup menu is shown; Unknown is treated as Text, and
            // unlisted types get None, which the second switch treats as "do nothing".
            PopupMenuAction menuAction;
            switch (dataField.FieldType)
            {
                case DataFieldType.Unknown:
                case DataFieldType.Text:
                    menuAction = await userInteractionService.DisplayPopupMenuAsync(PopupMenuType.TextAction);
                    break;
                case DataFieldType.Telephone:
                    menuAction = await userInteractionService.DisplayPopupMenuAsync(PopupMenuType.TelephoneAction);
                    break;
                case DataFieldType.EmailAddress:
                    menuAction = await userInteractionService.DisplayPopupMenuAsync(PopupMenuType.EmailAction);
                    break;
                case DataFieldType.WebAddress:
                    menuAction = await userInteractionService.DisplayPopupMenuAsync(PopupMenuType.WebAddressAction);
                    break;
                case DataFieldType.HtmlDocument:
                {
                    await documentHandlingService.ShowHtmlContentAsync(dataField.Label, dataField.Value);
                    return;
                }
                case DataFieldType.Document:
                {
                    await documentHandlingService.OpenDocumentAsync(dataField.Label, dataField.Value, dataField.MimeType);
                    return;
                }
                default:
                    menuAction = PopupMenuAction.None;
                    break;
            }

            // Each action pairs its platform call with the alert to show if that call reports
            // failure; View always counts as successful, so its default alert type is never
            // displayed.
            PopupAlertType errorAlertType;
            bool isSuccessful;
            switch (menuAction)
            {
                case PopupMenuAction.View:
                {
                    var viewDescriptor = viewDescriptorFactory.GetDataFieldViewDescriptor(new DataFieldViewArgs
                    {
                        Label = dataField.Label,
                        Value = dataField.Value,
                    });

                    await navigationService.NavigateAsync(viewDescriptor);
                    errorAlertType = default(PopupAlertType);
                    isSuccessful = true;
                    break;
                }

                case PopupMenuAction.CopyToClipboard:
                {
                    errorAlertType = PopupAlertType.CopyToClipboardError;
                    isSuccessful = await platformTaskService.CopyToClipboardAsync(dataField.Value);
                    break;
                }

                case PopupMenuAction.DialNumber:
                {
                    errorAlertType = PopupAlertType.DialNumberError;
                    isSuccessful = await platformTaskService.DialNumberAsync(dataField.Value, "Contact");
                    break;
                }

                case PopupMenuAction.ComposeSms:
                {
                    errorAlertType = PopupAlertType.ComposeSmsError;
                    isSuccessful = await platformTaskService.ComposeSmsAsync(dataField.Value);
                    break;
                }

                case PopupMenuAction.ComposeEmail:
                {
                    errorAlertType = PopupAlertType.ComposeEmailError;
                    isSuccessful = await platformTaskService.ComposeEmailAsync(dataField.Value);
                    break;
                }

                case PopupMenuAction.OpenWebAddress:
                {
                    errorAlertType = PopupAlertType.OpenWebAddressError;
                    isSuccessful = await platformTaskService.OpenWebBrowserAsync(dataField.Value);
                    break;
                }

                default:
                    return;
            }

            // Only a platform task returning false reaches the alert; a cancelled menu or an
            // unhandled action has already returned.
            if (isSuccessful)
            {
                return;
            }

            await userInteractionService.DisplayPopupAlertAsync(errorAlertType);
        }

        /// <summary>
        /// Does nothing on a null path or when the web service is unreachable; otherwise builds a
        /// query of credentials, the path's entity id and an optional section id, and opens it in
        /// the browser.
        /// </summary>
        public async Task CreateIncidentAsync(DataItemPath dataItemPath, string sectionId)
        {
            if (dataItemPath == null)
            {
                return;
            }

            if (!await EnsureInternetConnectionAsync())
            {
                return;
            }

            var query = new NameValueCollection();

            if (settingsService.AppSettings.UseJsonApi)
            {
                // The stored session key is kept encrypted in settings and is decrypted just
                // before being placed in the query.
                var authSessionKey = cryptographyService.DecryptString(settingsService.AppSettings.AuthSessionKey);
                query.Add("authSessionKey", authSessionKey);
                query.Add("deviceId", settingsService.AppSettings.AppInstanceId);
            }
            else
            {
                var authToken = cryptographyService.DecryptString(settingsService.AppSettings.AuthToken);
                query.Add("username", settingsService.AppSettings.Username);
                query.Add("token", authToken);
            }

            query.Add("p", dataItemPath.EntityId);
            if (!string.IsNullOrEmpty(sectionId))
            {
                query.Add("s", sectionId);
            }

            // For example, with UseJsonApi on and sectionId "s1", the query carries
            // authSessionKey, deviceId, p and s, appended by ToQueryString after BaseUrl and the
            // handler path.
            var url = settingsService.AppSettings.BaseUrl + "handlers/mobile.ashx" + query.ToQueryString();

            await platformTaskService.OpenWebBrowserAsync(url);

            // Delay just in case the user hides the app so that it can't be closed during processing
            await Task.Delay(500);

            // The event is logged after the delay whatever the browser call returned.
            analyticsService.LogEvent(new CreateIncident());
        }

        public async Task CreateNotificationAsync(DataItemPath dataItemPath, string sectionId)
        {
            var version = settingsService.AppSettings.ServerCodeBaseVersion.ToVersion();
            var isFormNotificationSupported = version != null && version.Major >= LowestRequiredVersionForFormNotification;

            if (!isFormNotificationSupported)
            {
                // Default to the original workflow process
                await CreateIncidentAsync(dataItemPath, sectionId);
                return;
            }

            // The version check runs first, so an old server skips straight to
            // CreateIncidentAsync, which does its own connection check.
            if (!await EnsureInternetConnectionAsync())
            {
                return;
            }

            // Open the in-app "create a notification" workflow
            var view = viewDescriptorFactory.GetNotifyViewDescriptor(new NotifyViewArgs()
            {
                DataItemPath = dataItemPath
            });
            await navigationService.NavigateAsync(view);
        }

        /// <summary>
        /// Returns false for no recipients, no connection or a failed send, and true only after a
        /// successful send. On every return path onFinish is invoked once, before any alert is
        /// shown, so the caller can end its busy state first.
        /// </summary>
        public async Task<bool> NotifyUsersAsync(IList<string> recipients, string message, bool sendMobileAppNotification, bool sendSmsNotification, bool sendEmailNotification, bool sendVoiceNotification, bool sendToWorkDevicesOnly, Action onFinish)
        {
            if (recipients == null || !recipients.Any()) 
            {
                onFinish?.Invoke();
                await userInteractionService.DisplayPopupAlertAsync(PopupAlertType.NoRecipientsSelected).ConfigureAwait(false);
                return false;
            }

            if (!await EnsureInternetConnectionAsync())
            {
                onFinish?.Invoke();
                return false;
            }

            // Only the JSON path receives sendVoiceNotification; the XML client call has no voice
            // argument, so that flag has no effect when UseJsonApi is off.
            async Task<bool> JsonSuccessfulSend()
            {
                var authSessionKey = cryptographyService.DecryptString(settingsService.AppSettings.AuthSessionKey);

                var response = await communicationService.SendNotificationAsync(authSessionKey, recipients, message, sendMobileAppNotification, sendSmsNotification, sendEmailNotification, sendVoiceNotification, sendToWorkDevicesOnly);

                return response.IsSuccessful();
            }

            async Task<bool> XmlSuccessfulSend()
            {
                var username = settingsService.AppSettings.Username;
                var authToken = cryptographyService.DecryptString(settingsService.AppSettings.AuthToken);

                var response = await xmlHttpClient
                    .SendNotificationsAsync(username, authToken, recipients, message, sendMobileAppNotification, sendSmsNotification, sendEmailNotification, sendToWorkDevicesOnly);

                // Success on the XML path means the response has content whose IsSuccess is true.
                return response.HasContent(x => x.IsSuccess);
            }

            var isSuccessful = settingsService.AppSettings.UseJsonApi ? await JsonSuccessfulSend() : await XmlSuccessfulSend();

            if (!isSuccessful)
            {
                onFinish?.Invoke();
                await userInteractionService.DisplayPopupAlertAsync(PopupAlertType.NotificationFailure);
                return false;
            }

            onFinish?.Invoke();
            await userInteractionService.DisplayPopupAlertAsync(PopupAlertType.NotificationSuccess);
            analyticsService.LogEvent(new Common.Analytics.SendNotification());
            return true;

        }

        public async Task OpenMessageAsync(MessageFolderType folderType, Message message)
        {
            if (message == null)
            {
                return;
            }

            // The message is marked as read before its view is opened.
            await messagingService.SetMessageReadStatusAsync(message.Id, true).ConfigureAwait(false);

            var viewDescriptor = viewDescriptorFactory.GetMessageViewDescriptor(new MessageViewArgs
            {
                FolderType = folderType,
                MessageId = message.Id,
            });

            await navigationService.NavigateAsync(viewDescriptor);
        }

        /// <summary>
        /// Picks the JSON or XML availability check by UseJsonApi; on false it shows the
        /// NotConnected alert itself, so callers only need to stop.
        /// </summary>
        [ContainsLegacyApiCode]
        private async Task<bool> EnsureInternetConnectionAsync()
        {
            var isWebServiceAvailable = settingsService.AppSettings.UseJsonApi
                ? await communicationService.IsWebServiceAvailableAsync().ConfigureAwait(false)
                : await xmlHttpClient.IsWebServiceAvailableAsync().ConfigureAwait(false);

            if (isWebServiceAvailable)
            {
                return true;
            }

            await userInteractionService.DisplayPopupAlertAsync(PopupAlertType.NotConnected).ConfigureAwait(false);
            return false;
        }

        /// <summary>
        /// Uses the first field's MIME type and value; an item with no fields or a blank MIME type
        /// is ignored.
        /// </summary>
        private async Task OpenDocumentAsync(DataItem dataItem)
        {
            var mimeType = dataItem?.Fields?.FirstOrDefault()?.MimeType;
            if (string.IsNullOrWhiteSpace(mimeType))
            {
                return;
            }

            var title = dataItem.Name;
            var url = dataItem.Fields?.FirstOrDefault()?.Value;
            // HTML is shown inline only when the value is not a valid URL: "TEXT/HTML" with
            // "<p>Hi</p>" goes to ShowHtmlContentAsync, while "text/html" with a web address is
            // downloaded and opened as a document.
            var isHtml = mimeType.Equals(TextHtmlMimeType, StringComparison.OrdinalIgnoreCase) && !url.IsValidUrl();
            if (isHtml)
            {
                await documentHandlingService.ShowHtmlContentAsync(title, url)
                    .ConfigureAwait(false);
            }
            else
            {
                await documentHandlingService.OpenDocumentAsync(title, url, mimeType);
            }
        }
    }
}
