/*
 * Keeps a cached message box and its pending read-status changes, loads them from local storage,
 * refreshes them from the web service, and publishes busy state, box changes and the unread count
 * as observables. All work on the cache goes through one SemaphoreSlim. GetMessageBoxAsync and
 * SetMessageReadStatusAsync take it and call LoadMessageBoxAsync, which reads the local copies
 * first. It goes to the server when nothing is cached, or when a reload is asked for and the
 * service is reachable. Read-status changes are applied to the cached box at once, queued in the
 * state, and sent to the server before the next remote fetch. Push notifications and app resume
 * start a forced reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Services.Data;

namespace CalreMex.EvneRo.Services.Messaging
{
    public class MessagingService : IMessagingService, IDisposable
    {
        /// <summary>
        /// Passed as the page size of the remote message box request.
        /// </summary>
        private const int MessageFolderPageSize = 100;

        private readonly ISettingsService settingsService;
        private readonly ICryptographyService cryptographyService;
        private readonly ICommunicationService communicationService;
        private readonly IDataStorageService dataStorageService;
        private readonly IUserInteractionService userInteractionService;
        private readonly INetworkInformationService networkInformationService;
        private readonly IPushNotificationService pushNotificationService;
        private readonly IAppLifetimeService appLifetimeService;
        private readonly ILoggingService loggingService;

        /// <summary>
        /// Serializes every access to the cached box and state; LoadMessageBoxAsync relies on its
        /// caller holding it.
        /// </summary>
        private readonly SemaphoreSlim dataLock = new SemaphoreSlim(1);
        private readonly Subject<bool> isBusyChanged = new Subject<bool>();
        private readonly Subject<MessageBox> dataChanged = new Subject<MessageBox>();
        private readonly Subject<int> unreadMessagesCountChanged = new Subject<int>();

        private bool isBusy;
        /// <summary>
        /// Assigned through CachedMessageBox so that the unread count follows each replacement.
        /// </summary>
        private MessageBox cachedMessageBox;
        /// <summary>
        /// Read-status changes not yet sent to the server; replaced by an empty state after a
        /// successful submit.
        /// </summary>
        private MessageBoxState cachedMessageBoxState;
        private int unreadMessagesCount;

        private bool isDisposed;

        public MessagingService(
            ISettingsService settingsService,
            ICryptographyService cryptographyService,
            ICommunicationService communicationService,
            IDataStorageService dataStorageService,
            IUserInteractionService userInteractionService,
            INetworkInformationService networkInformationService,
            IPushNotificationService pushNotificationService,
            IAppLifetimeService appLifetimeService,
            ILoggingService loggingService)
        {
            this.settingsService = settingsService;
            this.cryptographyService = cryptographyService;
            this.communicationService = communicationService;
            this.dataStorageService = dataStorageService;
            this.userInteractionService = userInteractionService;
            this.networkInformationService = networkInformationService;
            this.pushNotificationService = pushNotificationService;
            this.pushNotificationService.NotificationReceived += OnPushNotificationServiceNotificationReceived;
            this.appLifetimeService = appLifetimeService;
            this.appLifetimeService.ApplicationResuming += OnAppLifetimeServiceApplicationResuming;
            this.loggingService = loggingService;
        }

        public IObservable<bool> IsBusyChanged => isBusyChanged.AsObservable();

        public IObservable<MessageBox> DataChanged => dataChanged.AsObservable();

        public IObservable<int> UnreadMessagesCountChanged => unreadMessagesCountChanged.AsObservable();

        public bool IsBusy
        {
            get
            {
                return isBusy;
            }

            private set
            {
                // Publishes only real changes, so assigning the same value again raises nothing.
                if (isBusy == value)
                {
                    return;
                }

                isBusy = value;
                isBusyChanged.OnNext(isBusy);
            }
        }

        public int UnreadMessagesCount
        {
            get
            {
                return unreadMessagesCount;
            }

            private set
            {
                // Same change-only rule: going from 3 to 3 stays silent, while going from 3 to 2
                // publishes 2.
                if (unreadMessagesCount == value)
                {
                    return;
                }

                unreadMessagesCount = value;
                unreadMessagesCountChanged.OnNext(unreadMessagesCount);
            }
        }

        private MessageBox CachedMessageBox
        {
            get
            {
                return cachedMessageBox;
            }

            set
            {
                cachedMessageBox = value;
                // Every replacement, including null, recomputes the count; null gives 0.
                UpdateUnreadMessageCount();
            }
        }

        public async Task<MessageBox> GetMessageBoxAsync(bool reload = false)
        {
            // With history support off, nothing is loaded and callers get null.
            if (!settingsService.AppSettings.SupportsNotificationHistory)
            {
                return null;
            }

            try
            {
                await dataLock.WaitAsync().ConfigureAwait(continueOnCapturedContext: false);
                IsBusy = true;
                // Any exception that LoadMessageBoxAsync lets through, such as a failed first save
                // of the state, reaches the caller after the finally block runs.
                return await LoadMessageBoxAsync(reload).ConfigureAwait(continueOnCapturedContext: false);
            }
            finally
            {
                // IsBusy is cleared before the lock is released, so a waiting caller that sets it
                // to true next is not turned false while still working.
                IsBusy = false;
                dataLock.Release();
            }
        }

        public async Task<MessageFolder> GetMessageFolderAsync(MessageFolderType folderType, bool reload = false)
        {
            MessageBox messageBox = await GetMessageBoxAsync(reload).ConfigureAwait(false);
            // Null when the box or its folder list is missing or no folder has the type; with
            // several folders of that type, the first one wins.
            return messageBox?.Folders?.FirstOrDefault(x => x != null && x.Type == folderType);
        }

        public async Task SetMessageReadStatusAsync(int messageId, bool isRead)
        {
            if (!settingsService.AppSettings.SupportsNotificationHistory)
            {
                return;
            }

            try
            {
                await dataLock.WaitAsync().ConfigureAwait(continueOnCapturedContext: false);
                IsBusy = true;

                // LoadMessageBoxAsync returns the cached box itself, so the folder and message
                // changes below are made on the cached object.
                MessageBox messageBox = await LoadMessageBoxAsync().ConfigureAwait(continueOnCapturedContext: false);
                MessageFolder messageFolder = messageBox?.Folders?.FirstOrDefault(x => x.Messages != null && x.Messages.Any(y => y != null && y.Id == messageId));
                Message message = messageFolder?.Messages?.FirstOrDefault(x => x != null && x.Id == messageId);

                // An unknown id, or a status already equal to the requested one, ends here with
                // nothing saved or published.
                if (message == null || message.IsRead == isRead)
                {
                    return;
                }

                var messageIndex = messageFolder.Messages.IndexOf(message);
                if (messageIndex < 0)
                {
                    return;
                }

                // The flag is set on the object ShallowCopy returns, and that object takes the
                // message's slot in the folder list.
                var clonedMessage = message.ShallowCopy();
                clonedMessage.IsRead = isRead;
                messageFolder.Messages[messageIndex] = clonedMessage;

                // Rebuilt from the whole list so it matches the flags after the change; for
                // example, unread ids 4, 7, 9 with 7 marked read gives 4, 9.
                messageFolder.UnreadMessageIds = messageFolder.Messages
                    .Where(x => x != null && !x.IsRead)
                    .Select(x => x.Id)
                    .ToList();

                var status = new MessageReadStatus
                {
                    FolderType = messageFolder.Type,
                    MessageId = message.Id,
                    IsRead = isRead
                };

                if (cachedMessageBoxState == null)
                {
                    cachedMessageBoxState = new MessageBoxState();
                }

                if (cachedMessageBoxState.MessageReadStatuses == null)
                {
                    cachedMessageBoxState.MessageReadStatuses = new System.Collections.Generic.List<MessageReadStatus>();
                }

                // Entries are appended, never merged, so marking a message read and then unread
                // queues two statuses, sent in that order.
                cachedMessageBoxState.MessageReadStatuses.Add(status);

                // The state with the new entry is saved before the box; subscribers then receive
                // the updated cached box.
                await dataStorageService.SaveMessageBoxStateAsync(cachedMessageBoxState).ConfigureAwait(false);
                await dataStorageService.SaveMessageBoxAsync(CachedMessageBox).ConfigureAwait(false);
                dataChanged.OnNext(CachedMessageBox);

                // Needed because the cached box was changed in place, so its setter, which updates
                // the count, did not run.
                UpdateUnreadMessageCount();
            }
            finally
            {
                IsBusy = false;
                dataLock.Release();
            }
        }

        public async Task ClearCachedDataAsync()
        {
            try
            {
                await dataLock.WaitAsync().ConfigureAwait(false);
                cachedMessageBoxState = null;
                // Assigned through the setter, so the unread count drops to 0; DataChanged
                // subscribers then receive null.
                CachedMessageBox = null;
                dataChanged.OnNext(CachedMessageBox);
                loggingService.LogInformation("MS: Successfully cleared cached data");
            }
            finally
            {
                dataLock.Release();
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private async Task<MessageBox> LoadMessageBoxAsync(bool reload = false)
        {
            // The state is loaded once; when storage has none, an empty one is saved first, and a
            // failed save throws before the try below, so the exception escapes to the caller.
            if (cachedMessageBoxState == null)
            {
                cachedMessageBoxState = await dataStorageService.LoadMessageBoxStateAsync().ConfigureAwait(false);

                if (cachedMessageBoxState == null)
                {
                    cachedMessageBoxState = new MessageBoxState();
                    bool isSuccessful = await dataStorageService.SaveMessageBoxStateAsync(cachedMessageBoxState).ConfigureAwait(false);

                    if (!isSuccessful)
                    {
                        throw new DataSaveException();
                    }
                }
            }

            // Local storage is read only while nothing is cached; the box can still be null here
            // if storage had none.
            if (CachedMessageBox == null)
            {
                CachedMessageBox = await dataStorageService.LoadMessageBoxAsync().ConfigureAwait(false);
            }

            bool isOnline = networkInformationService.IsOnline;
            // For example, reload true and online but a failed service check leaves shouldReload
            // false, so the cached box is returned; with nothing cached, the remote load runs
            // regardless of the flag.
            bool shouldReload = reload && isOnline;

            if (shouldReload)
            {
                shouldReload = await communicationService.IsWebServiceAvailableAsync().ConfigureAwait(false);
            }

            if (CachedMessageBox != null && !shouldReload)
            {
                loggingService.LogInformation($"MS: Returned previously cached message box");
                return CachedMessageBox;
            }

            // Decrypted outside the try, so a failure here is not caught by the handlers below.
            string authSessionKey = cryptographyService.DecryptString(settingsService.AppSettings.AuthSessionKey);

            try
            {
                loggingService.LogInformation("MS: Started loading message box");

                // Sends the queued read statuses; on success the queue is replaced by an empty
                // saved state, and on failure the statuses stay for the next load.
                async Task SubmitPendingMessageReadStatusesAsync()
                {
                    IList<MessageReadStatus> messageReadStatuses = cachedMessageBoxState?.MessageReadStatuses;

                    if (messageReadStatuses == null || !messageReadStatuses.Any())
                    {
                        return;
                    }

                    NetworkResponse response = await communicationService.SetMessageBoxReadStatusAsync(authSessionKey, messageReadStatuses).ConfigureAwait(false);

                    if (!response.IsSuccessful())
                    {
                        throw new DataSubmitException();
                    }

                    cachedMessageBoxState = new MessageBoxState();

                    bool isSuccessful = await dataStorageService.SaveMessageBoxStateAsync(cachedMessageBoxState).ConfigureAwait(false);

                    if (!isSuccessful)
                    {
                        throw new DataSaveException();
                    }
                }

                async Task<MessageBox> GetRemoteMessageBoxAsync()
                {
                    NetworkResponse<MessageBox> response = await communicationService.GetMessageBoxAsync(authSessionKey, MessageFolderPageSize).ConfigureAwait(false);

                    if (!response.HasContent())
                    {
                        throw new DataLoadException();
                    }

                    return response.Content;
                }

                // Statuses are submitted before the fetch, so the fetched box already reflects
                // local read changes; if submitting throws, the fetch is skipped.
                await SubmitPendingMessageReadStatusesAsync().ConfigureAwait(false);
                CachedMessageBox = await GetRemoteMessageBoxAsync().ConfigureAwait(false);
                await dataStorageService.SaveMessageBoxAsync(CachedMessageBox).ConfigureAwait(false);
                dataChanged.OnNext(CachedMessageBox);

                loggingService.LogInformation("MS: Finished loading message box");
            }
            catch (OperationCanceledException)
            {
                // Cancellation is only logged, with no popup, unlike the other failures.
                loggingService.LogWarning("MS: Failed loading remote data. The request is canceled");
            }
            catch (DataSubmitException)
            {
                loggingService.LogWarning("MS: Failed submitting data to remote server.");

                await userInteractionService.DisplayPopupAlertAsync(PopupAlertType.DataLoadingError).ConfigureAwait(false);
            }
            catch (DataLoadException)
            {
                loggingService.LogWarning("MS: Failed loading remote data. The server returned no items");

                await userInteractionService.DisplayPopupAlertAsync(PopupAlertType.DataLoadingError).ConfigureAwait(false);
            }
            catch (DataSaveException)
            {
                loggingService.LogWarning("MS: Failed saving data to isolated storage");

                await userInteractionService.DisplayPopupAlertAsync(PopupAlertType.DataLoadingError).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                loggingService.LogError($"MS: Failed loading message box. Error message: {e.Message}");

                await userInteractionService.DisplayPopupAlertAsync(PopupAlertType.DataLoadingError).ConfigureAwait(false);
            }

            // After any caught failure, this is the box held before the attempt, which may be
            // null.
            return CachedMessageBox;
        }

        private void UpdateUnreadMessageCount()
        {
            UnreadMessagesCount = CachedMessageBox?.GetUnreadMessagesCount() ?? 0;
        }

        private void OnPushNotificationServiceNotificationReceived(object sender, PushNotificationServiceNotificationReceivedEventArgs e)
        {
            // The reload goes through GetMessageBoxAsync, so it waits for the lock like any other
            // call.
            GetMessageBoxAsync(true).Forget();
        }

        private void OnAppLifetimeServiceApplicationResuming(object sender, EventArgs e)
        {
            GetMessageBoxAsync(true).Forget();
        }

        private void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }

            if (disposing)
            {
                pushNotificationService.NotificationReceived -= OnPushNotificationServiceNotificationReceived;
                appLifetimeService.ApplicationResuming -= OnAppLifetimeServiceApplicationResuming;
                // The handlers are removed first so that no new reload is started from an event
                // after this point.
                dataLock.Dispose();
            }

            isDisposed = true;
        }
    }
}
