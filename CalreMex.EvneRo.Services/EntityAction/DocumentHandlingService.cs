/*
 * Opens a document given by URL and MIME type by checking settings and connectivity, making sure a
 * local copy exists in offline storage, and then handing that local file to the platform to open.
 * Failures raised as DocumentOpenException along that path end as an OpenFileError popup alert
 * showing the exception's message instead of reaching the caller. HTML content takes a separate
 * path that builds view args and navigates to an HTML document view. Neither method keeps state of
 * its own beyond the injected services.
 */
using System;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.Services.EntityAction
{
    public class DocumentHandlingService : IDocumentHandlingService
    {
        private readonly ISettingsService settingsService;
        private readonly IStorageNamingService storageNamingService;
        private readonly IStorageService storageService;
        private readonly IPlatformTaskService platformTaskService;
        private readonly IUserInteractionService userInteractionService;
        private readonly IDataService dataService;
        private readonly INetworkInformationService networkInformationService;
        private readonly IViewDescriptorFactory viewDescriptorFactory;
        private readonly INavigationService navigationService;

        public DocumentHandlingService(
            ISettingsService settingsService,
            IStorageNamingService storageNamingService,
            IStorageService storageService,
            IPlatformTaskService platformTaskService,
            IUserInteractionService userInteractionService,
            IDataService dataService,
            INetworkInformationService networkInformationService,
            IViewDescriptorFactory viewDescriptorFactory,
            INavigationService navigationService)
        {
            this.settingsService = settingsService;
            this.storageNamingService = storageNamingService;
            this.storageService = storageService;
            this.platformTaskService = platformTaskService;
            this.userInteractionService = userInteractionService;
            this.dataService = dataService;
            this.networkInformationService = networkInformationService;
            this.viewDescriptorFactory = viewDescriptorFactory;
            this.navigationService = navigationService;
        }

        public async Task OpenDocumentAsync(string title, string url, string mimeType)
        {
            try
            {
                // The checks run in this order and the first one that fails decides the message,
                // so with downloads allowed, storage disallowed and the device offline, the
                // offline message is shown even when the URL is also blank.
                void ValidateDocumentViewArgs()
                {
                    if (!settingsService.CanDownloadAttachments())
                    {
                        throw new DocumentOpenException(LocalizedResources.UserInteractionService_DisableDownloadingAttachmentsErrorMessage);
                    }

                    // When attachments may not be stored, the document can only be fetched live,
                    // so being offline is an error; when storing is allowed, an offline device may
                    // still open a copy already on disk.
                    if (!settingsService.CanStoreAttachments() && !networkInformationService.IsOnline)
                    {
                        throw new DocumentOpenException(LocalizedResources.UserInteractionService_UnableToViewOfflineAttachmentsErrorMessage);
                    }

                    if (string.IsNullOrWhiteSpace(url) || string.IsNullOrWhiteSpace(mimeType))
                    {
                        throw new DocumentOpenException(LocalizedResources.UserInteractionService_OpenFileInvalidUrlErrorMessage);
                    }
                }

                ValidateDocumentViewArgs();

                var offlineDocument = new OfflineDocument
                {
                    MimeType = mimeType,
                    Url = url,
                };

                // The path is derived from the offline document built from the URL and MIME type,
                // and both local functions below capture it, so the existence checks and the open
                // call all refer to the same file.
                var filePath = storageNamingService.GetOfflineDocumentPath(offlineDocument);

                async Task EnsureOfflineDocumentFileExistsAsync()
                {
                    // If the document doesn't already exist in our offline storage, save it.
                    if (!await storageService.FileExistsAsync(filePath))
                    {
                        await dataService.SaveOfflineDocumentAsync(offlineDocument, default);
                    }

                    // Make sure the document saved or already existed.
                    if (!await storageService.FileExistsAsync(filePath))
                    {
                        // A save that did not produce a file at the expected path also ends here,
                        // so the platform is never asked to open a missing file.
                        throw new DocumentOpenException(LocalizedResources.UserInteractionService_OpenFileNotFoundErrorMessage);
                    }
                }

                await EnsureOfflineDocumentFileExistsAsync();

                async Task OpenOfflineDocumentFileAsync()
                {
                    // A false result from the platform is turned into a DocumentOpenException so
                    // it reaches the same alert as the other failures.
                    var isSuccessful =
                        await platformTaskService.OpenFileAsync(filePath, offlineDocument.FileName, mimeType)
                            .ConfigureAwait(false);
                    if (!isSuccessful)
                    {
                        throw new DocumentOpenException(LocalizedResources.UserInteractionService_OpenFileErrorMessage);
                    }
                }
                await OpenOfflineDocumentFileAsync();
            }
            catch (DocumentOpenException documentOpenException)
            {
                // Only DocumentOpenException is caught; exceptions of any other type from the
                // storage, data or platform services propagate to the caller.
                await userInteractionService.DisplayPopupAlertAsync(PopupAlertType.OpenFileError, documentOpenException.Message)
                    .ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Title and HTML are passed through unchecked, so empty or null content is still navigated
        /// to.
        /// </summary>
        public async Task ShowHtmlContentAsync(string title, string html)
        {
            var viewArgs = new HtmlDocumentViewArgs
            {
                Title = title,
                Html = html
            };

            var viewDescriptor = viewDescriptorFactory.GetHtmlDocumentViewDescriptor(viewArgs);
            await navigationService.NavigateAsync(viewDescriptor);
        }
    }
}
