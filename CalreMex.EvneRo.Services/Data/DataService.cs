/*
 * Loads a tree of data items, caches it in memory and refreshes it from a remote server through
 * either a JSON API client or an XML HTTP client, as the UseJsonApi setting selects. The public
 * entry points take a one-slot semaphore, make sure a live cancellation token source exists, and
 * call LoadDataAsync. LoadDataAsync fills the cache from local storage or hands off to
 * LoadRemoteDataAsync. LoadRemoteDataAsync compares server refs with stored refs by update date,
 * downloads only new or changed items, builds a new DataInstance and replaces the cache if it
 * differs. It then saves the data with its attachments. Four busy flags combine into IsBusy, and
 * both events are raised through the dispatcher on the main thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Attributes;
using CalreMex.EvneRo.Common.Dtos;
using CalreMex.EvneRo.Common.Entities;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.Services.Data
{
    public class DataService : IDataService
    {
        /// <summary>
        /// Fixed root handed to every caller of GetDataAsync. Only its Items property is reassigned
        /// after each load, so a caller keeping this instance sees the latest list on its next
        /// read.
        /// </summary>
        private readonly DataItem dataItem = new DataItem { Type = DataItemType.Root, Id = -1, Name = LocalizedResources.HomeView_Title };
        /// <summary>
        /// With a count of one, this semaphore lets only one load or cache clear run at a time. It
        /// is not reentrant, so code already holding it must not wait on it again.
        /// </summary>
        private readonly SemaphoreSlim dataLock = new SemaphoreSlim(1);

        private readonly IDataStorageService dataStorageService;
        private readonly ISettingsService settingsService;
        private readonly ICommunicationService communicationService;
        private readonly IXmlHttpClient xmlHttpClient;
        private readonly ICryptographyService cryptographyService;
        private readonly IUserInteractionService userInteractionService;
        private readonly IDataTransformationService dataTransformationService;
        private readonly IDispatcherService dispatcherService;
        private readonly ILoggingService loggingService;

        /// <summary>
        /// IsBusy is the OR of the four flags below. Each flag's setter recomputes it through
        /// UpdateIsBusy.
        /// </summary>
        private bool isBusy;
        private bool isLoadingData;
        private bool isLoadingLocalData;
        private bool isLoadingRemoteData;
        private bool isSavingData;

        /// <summary>
        /// Shared by all loads. It is created lazily by the first load and replaced only after it
        /// has been cancelled. ClearCachedDataAsync and ClearDataAsync cancel it.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// Null until a load succeeds and again after a clear. While it is null, LoadDataAsync
        /// first tries local storage and then a full remote download.
        /// </summary>
        private DataInstance cachedData;

        private bool isDisposed;

        public DataService(IDataStorageService dataStorageService, ISettingsService settingsService, ICommunicationService communicationService, IXmlHttpClient xmlHttpClient, ICryptographyService cryptographyService, IUserInteractionService userInteractionService, IDataTransformationService dataTransformationService, IDispatcherService dispatcherService, ILoggingService loggingService)
        {
            this.dataStorageService = dataStorageService;
            this.settingsService = settingsService;
            this.communicationService = communicationService;
            this.xmlHttpClient = xmlHttpClient;
            this.cryptographyService = cryptographyService;
            this.userInteractionService = userInteractionService;
            this.dataTransformationService = dataTransformationService;
            this.dispatcherService = dispatcherService;
            this.loggingService = loggingService;
        }

        public event EventHandler<DataServiceStatusChangedEventArgs> StatusChanged;

        public event EventHandler<DataServiceDataChangedEventArgs> DataChanged;

        /// <summary>
        /// The setter does nothing when the value is unchanged, so StatusChanged fires only when
        /// IsBusy actually flips.
        /// </summary>
        public bool IsBusy
        {
            get => isBusy;
            private set
            {
                if (isBusy == value) return;

                isBusy = value;
                RaiseStatusChanged(isBusy);
            }
        }

        /// <summary>
        /// These setters always recompute without comparing; UpdateIsBusy deduplicates.
        /// LoadDataAsync keeps IsLoadingData true around the inner phases, so IsBusy does not drop
        /// to false between the storage load and the remote load.
        /// </summary>
        private bool IsLoadingData
        {
            get => isLoadingData;
            set
            {
                isLoadingData = value;
                UpdateIsBusy();
            }
        }

        private bool IsLoadingLocalData
        {
            get => isLoadingLocalData;
            set
            {
                isLoadingLocalData = value;
                UpdateIsBusy();
            }
        }

        private bool IsLoadingRemoteData
        {
            get => isLoadingRemoteData;
            set
            {
                isLoadingRemoteData = value;
                UpdateIsBusy();
            }
        }

        private bool IsSavingData
        {
            get => isSavingData;
            set
            {
                isSavingData = value;
                UpdateIsBusy();
            }
        }

        /// <summary>
        /// A null or empty path returns null without loading. Otherwise the data is loaded without
        /// a forced reload, so the first call may start a background remote check. The root item
        /// then resolves the path itself.
        /// </summary>
        public async Task<DataItem> GetDataItemForPathAsync(DataItemPath dataItemPath)
        {
            if (dataItemPath == null || !dataItemPath.Any()) return null;

            var rootDataItem = await GetDataAsync(false, true).ConfigureAwait(false);
            return rootDataItem?.GetDataItemForPath(dataItemPath);
        }

        /// <summary>
        /// Forces a remote refresh. With a cache present it calls LoadRemoteDataAsync directly,
        /// with change reporting enabled.
        /// </summary>
        public async Task CheckNewDataAsync()
        {
            try
            {
                await dataLock.WaitAsync().ConfigureAwait(false);
                // The token source is replaced only once cancelled, so cancelling from
                // ClearCachedDataAsync also stops the background work of earlier loads.
                if (cancellationTokenSource?.IsCancellationRequested ?? true)
                {
                    cancellationTokenSource?.Dispose();
                    cancellationTokenSource = new CancellationTokenSource();
                }

                // Passing reload as true skips the background check branch, so when the cache is
                // empty the storage load is followed by an awaited remote load.
                await LoadDataAsync(true, true, cancellationTokenSource.Token).ConfigureAwait(false);
                dataItem.Items = cachedData?.DataItems;
            }
            finally { dataLock.Release(); }
        }

        public async Task ClearCachedDataAsync()
        {
            // The token is cancelled before waiting for the lock, so a running load can stop early
            // and release the lock. It is cancelled only when a source exists and is not already
            // cancelled.
            if (!(cancellationTokenSource?.IsCancellationRequested ?? true))
            {
                cancellationTokenSource?.Cancel();
            }

            try
            {
                await dataLock.WaitAsync().ConfigureAwait(false);
                if (cachedData != null)
                {
                    // Storage gets the cached instance to clean up before the reference is
                    // dropped.
                    await dataStorageService.CleanUpDataAsync(cachedData).ConfigureAwait(false);
                }

                cachedData = null;
                loggingService.LogInformation("DS: Successfully cleared cached data");
            }
            finally { dataLock.Release(); }
        }

        /// <summary>
        /// Cancels running work, wipes storage, then drops the cache. The return value reflects
        /// only the storage wipe.
        /// </summary>
        public async Task<bool> ClearDataAsync()
        {
            if (!(cancellationTokenSource?.IsCancellationRequested ?? true))
            {
                cancellationTokenSource?.Cancel();
            }

            var isDataCleared = await dataStorageService.ClearDataAsync().ConfigureAwait(false);
            await ClearCachedDataAsync().ConfigureAwait(false);

            return isDataCleared;
        }

        /// <summary>
        /// The JSON path requests the attachment by document Id with the decrypted session key. The
        /// XML path fetches the document Url with the username and decrypted token. Any exception
        /// is logged and turned into false, including cancellation, since
        /// OperationCanceledException is an Exception. SaveOfflineDocumentsAsync relies on this,
        /// because each of its tasks ends with a bool.
        /// </summary>
        public async Task<bool> SaveOfflineDocumentAsync(OfflineDocument offlineDocument, CancellationToken cancellationToken)
        {
            if (offlineDocument == null) return false;

            try
            {
                NetworkResponse<Stream> result;
                if (settingsService.AppSettings.UseJsonApi)
                {
                    var authSessionKey = cryptographyService.DecryptString(settingsService.AppSettings.AuthSessionKey);
                    result = await communicationService.GetAttachmentAsync(authSessionKey, offlineDocument.Id, cancellationToken).ConfigureAwait(false);
                }
                else
                {
                    var token = cryptographyService.DecryptString(settingsService.AppSettings.AuthToken);
                    result = await xmlHttpClient.GetFileStreamAsync(offlineDocument.Url, settingsService.AppSettings.Username, token, cancellationToken).ConfigureAwait(false);
                }

                // A response without content counts as a failed download, and nothing is written
                // to storage.
                if (!result.HasContent()) return false;
                return await dataStorageService.SaveDocumentAsync(offlineDocument, result.Content).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                loggingService.LogWarning($"DS: Failed saving offline document from {offlineDocument.Url}. The error message: {ex.Message}");

                return false;
            }
        }

        public void Dispose() => Dispose(true);

        internal async Task<DataItem> GetDataAsync(bool reload, bool allowBackgroundTasks)
        {
            try
            {
                await dataLock.WaitAsync().ConfigureAwait(false);
                // Same replacement rule as in CheckNewDataAsync: a cancelled or missing source
                // gets a fresh one, and a live source is reused.
                if (cancellationTokenSource?.IsCancellationRequested ?? true)
                {
                    cancellationTokenSource?.Dispose();
                    cancellationTokenSource = new CancellationTokenSource();
                }

                // With reload false and a cache present, this returns at once without any network
                // access.
                await LoadDataAsync(reload, allowBackgroundTasks, cancellationTokenSource.Token).ConfigureAwait(false);
                dataItem.Items = cachedData?.DataItems;
                return dataItem;
            }
            finally { dataLock.Release(); }
        }

        /// <summary>
        /// Has three outcomes. With a cache, it refreshes remotely only on reload. With no cache
        /// and stored data found without reload, it runs a connectivity-gated remote check.
        /// Otherwise it runs a remote load whose change reporting is off, unless
        /// LoadRemoteDataAsync finds the cache still null and turns it on.
        /// </summary>
        [ContainsLegacyApiCode]
        private async Task LoadDataAsync(bool reload, bool allowBackgroundTasks, CancellationToken cancellationToken)
        {
            try
            {
                IsLoadingData = true;
                if (cachedData != null)
                {
                    if (reload) await LoadRemoteDataAsync(true, allowBackgroundTasks, cancellationToken).ConfigureAwait(false);
                    return;
                }

                try
                {
                    IsLoadingLocalData = true;
                    cachedData = await dataStorageService.LoadDataAsync().ConfigureAwait(false);
                }
                finally { IsLoadingLocalData = false; }

                if (cachedData != null && !reload)
                {
                    async Task CheckNewDataOnLoad()
                    {
                        // The connectivity probe uses the same client choice as the downloads.
                        // When the probe fails, the refresh is skipped without logging.
                        var isConnected = settingsService.AppSettings.UseJsonApi
                                              ? await communicationService.IsWebServiceAvailableAsync().ConfigureAwait(false)
                                              : await xmlHttpClient.IsWebServiceAvailableAsync().ConfigureAwait(false);
                        if (!isConnected) return;

                        // In background mode the load waits for the lock, so it cannot replace
                        // cachedData while another load or a clear runs.
                        if (allowBackgroundTasks) await dataLock.WaitAsync().ConfigureAwait(false);
                        // Change reporting is on here, so the UI learns which entities changed
                        // after showing stored data.
                        try { await LoadRemoteDataAsync(true, allowBackgroundTasks, cancellationToken).ConfigureAwait(false); }
                        finally { if (allowBackgroundTasks) dataLock.Release(); }
                    }

                    // In background mode, this call returns while the check still runs. The check
                    // reuses the same token, so a later clear can cancel it.
                    if (allowBackgroundTasks)
                    {
                        // We don't care about the result here, so just let it run on its own
                        CheckNewDataOnLoad().Forget();
                        return;
                    }

                    // Awaited inline while the caller still holds the lock. This is why the local
                    // function takes the lock only in background mode; waiting on it here would
                    // never return.
                    await CheckNewDataOnLoad().ConfigureAwait(false);
                    return;
                }

                await LoadRemoteDataAsync(false, allowBackgroundTasks, cancellationToken).ConfigureAwait(false);
            }
            finally { IsLoadingData = false; }
        }

        /// <summary>
        /// Decrypts both credentials up front, whichever API is used. Download failures are handled
        /// in the catch blocks below rather than passed to the caller. DataChanged is raised in the
        /// finally block only after the cache was replaced with change reporting on.
        /// </summary>
        private async Task LoadRemoteDataAsync(bool reportDataChanged, bool saveInBackground, CancellationToken cancellationToken)
        {
            // Stays null unless a new instance is accepted with reportDataChanged set. A null
            // value makes the finally block skip DataChanged.
            IList<string> entityIds = null;

            var username = settingsService.AppSettings.Username;
            var authToken = cryptographyService.DecryptString(settingsService.AppSettings.AuthToken);
            var authSessionKey = cryptographyService.DecryptString(settingsService.AppSettings.AuthSessionKey);

            try
            {
                IsLoadingRemoteData = true;

                async Task<IList<DataItemStorageRef>> DownloadDataItemRefsAsync()
                {
                    var response = await communicationService.GetDataItemRefsAsync(authSessionKey).ConfigureAwait(false);
                    // An unsuccessful response also leads to the DataLoadingError popup, not a
                    // silent log entry.
                    if (!response.IsSuccessful()) throw new DataLoadException();

                    cancellationToken.ThrowIfCancellationRequested();
                    var dataItemRefs = response.Content;

                    // The stored ref keeps the later of LastUpdatedDate and UpdatedDate. The Id
                    // becomes a string to match stored refs and is turned back with ToInt when
                    // items are requested. Null content yields an empty list, which ends as an
                    // empty cached instance.
                    return dataItemRefs?.Select(x => new DataItemStorageRef
                    {
                        Id = x.Id.ToString(), UpdatedDate = x.LastUpdatedDate > x.UpdatedDate ? x.LastUpdatedDate : x.UpdatedDate
                    }).ToList()
                           ?? new List<DataItemStorageRef>();
                }

                async Task<IList<DataItemStorageRef>> DownloadXmlDataItemRefsAsync()
                {
                    var response = await xmlHttpClient.GetEntitiesAsync(username, authToken, cancellationToken)
                                                      .ConfigureAwait(false);

                    // An empty response is treated like a failed one and leads to the
                    // DataLoadingError popup.
                    if (!response.HasContent()) throw new DataLoadException();

                    cancellationToken.ThrowIfCancellationRequested();
                    var entityRefs = response.Content.Entities;

                    return entityRefs?.Select(x => new DataItemStorageRef { Id = x.Id, UpdatedDate = x.UpdatedDate }).ToList()
                           ?? new List<DataItemStorageRef>();
                }

                // Requests in parallel only the refs that are unknown or newer than the stored
                // refs, one request per ref. It returns null when the refs are null. It returns an
                // empty list when nothing changed, which the caller treats as success.
                async Task<IList<DataItem>> DownloadDataItemsAsync(DataInstance existingDataInstance,
                                                                   IList<DataItemStorageRef> newDataItemRefs)
                {
                    if (newDataItemRefs == null) return null;

                    var newOrUpdatedDataItemRefs = GetNewOrUpdatedDataItemRefs(existingDataInstance, newDataItemRefs);

                    if (newOrUpdatedDataItemRefs == null) return null;
                    if (!newOrUpdatedDataItemRefs.Any()) return new List<DataItem>();

                    var tasks = newOrUpdatedDataItemRefs
                        .Select(x => communicationService.GetDataItemAsync(authSessionKey, x.Id.ToInt(), cancellationToken)).ToList();

                    await Task.WhenAll(tasks).ConfigureAwait(false);

                    cancellationToken.ThrowIfCancellationRequested();
                    // Reaching this line means WhenAll did not throw, so every task completed. A
                    // faulted request makes the await above throw into the general catch instead.
                    // The filter drops responses that were unsuccessful or empty.
                    var dataItems = tasks.Where(x => x?.Result?.Content != null && x.Status == TaskStatus.RanToCompletion && x.Result.IsSuccessful)
                                         .Select(x => x.Result.Content).ToList();

                    // If even one item fails or is filtered out, the whole batch is dropped and
                    // null is returned. The caller then fails the load, so no ref is stored
                    // without its item.
                    if (dataItems.Count < newOrUpdatedDataItemRefs.Count)
                    {
                        loggingService.LogWarning("DS: Failed loading remote data. The number of received data items is less than expected");
                        return null;
                    }

                    return dataItems;
                }

                async Task<IList<DataItem>> DownloadXmlDataItemsAsync(DataInstance existingDataInstance,
                                                                      IList<DataItemStorageRef> newDataItemRefs)
                {
                    if (newDataItemRefs == null) return null;

                    var newOrUpdatedDataItemRefs = GetNewOrUpdatedDataItemRefs(existingDataInstance, newDataItemRefs);

                    if (newOrUpdatedDataItemRefs == null) return null;
                    if (!newOrUpdatedDataItemRefs.Any()) return new List<DataItem>();

                    var tasks = newOrUpdatedDataItemRefs
                        .Select(x => xmlHttpClient.GetEntityAsync(username, authToken, x.Id, cancellationToken)).ToList();

                    await Task.WhenAll(tasks).ConfigureAwait(false);

                    cancellationToken.ThrowIfCancellationRequested();
                    var entities = tasks.Where(x => x?.Result?.Content != null && x.Status == TaskStatus.RanToCompletion && x.Result.IsSuccessful)
                                        .Select(x => x.Result.Content).ToList<Entity>();

                    // Same all-or-nothing rule as the JSON download: a single missing entity
                    // discards the batch.
                    if (entities.Count < newOrUpdatedDataItemRefs.Count)
                    {
                        loggingService.LogWarning("DS: Failed loading remote data. The number of received entities is less than expected");
                        return null;
                    }

                    // The count check leaves exactly one entity per ref, in request order, so
                    // entity i gets the id of the ref it was requested with.
                    for (var i = 0; i < entities.Count; i++)
                        entities[i].Id = newOrUpdatedDataItemRefs[i].Id;

                    entities.InsertMissingViews();

                    return await dataTransformationService.GetDataItemsAsync(entities).ConfigureAwait(false);
                }

                // Attachments are saved before the data. The result of the attachment save is
                // discarded, so the data is still saved when some documents fail. IsSavingData
                // keeps IsBusy true even after IsLoadingRemoteData is cleared during a background
                // save.
                async Task<bool> SaveDataInstanceAsync(DataInstance dataInstance, IList<OfflineDocument> newOrUpdatedOfflineDocuments)
                {
                    try
                    {
                        IsSavingData = true;
                        await SaveOfflineDocumentsAsync(newOrUpdatedOfflineDocuments, cancellationToken).ConfigureAwait(false);

                        return await dataStorageService.SaveDataAsync(dataInstance, cancellationToken).ConfigureAwait(false);
                    }
                    finally { IsSavingData = false; }
                }

                IList<DataItemStorageRef> newDataItemRefs = settingsService.AppSettings.UseJsonApi
                                                                ? await DownloadDataItemRefsAsync().ConfigureAwait(false)
                                                                : await DownloadXmlDataItemRefsAsync().ConfigureAwait(false);

                cancellationToken.ThrowIfCancellationRequested();

                // The current cache is the baseline for choosing which items to download.
                var newOrUpdatedDataItems = settingsService.AppSettings.UseJsonApi
                                                ? await DownloadDataItemsAsync(cachedData, newDataItemRefs).ConfigureAwait(false)
                                                : await DownloadXmlDataItemsAsync(cachedData, newDataItemRefs).ConfigureAwait(false);

                cancellationToken.ThrowIfCancellationRequested();
                // Null here comes from a null ref list or a count shortfall. Both are reported to
                // the user through the DataLoadException handler.
                if (newOrUpdatedDataItems == null) throw new DataLoadException();

                // Follows the order of the new refs. For each id, a freshly downloaded item wins
                // over a cached one, matched by EntityId ignoring case. Items whose refs
                // disappeared from the server are dropped. A ref matching neither list yields a
                // null entry.
                var allDataItems = newDataItemRefs.Select(x => GetNewOrExistingDataItem(x.Id, newOrUpdatedDataItems, cachedData?.DataItems)).ToList();

                IList<OfflineDocument> offlineDocuments = null;
                IList<OfflineDocument> newOrUpdatedOfflineDocuments = null;
                // All item documents are recorded in the new data set. If the cache already had
                // stored documents, only those of changed items are downloaded. Otherwise every
                // document is downloaded.
                if (settingsService.CanStoreAttachments())
                {
                    offlineDocuments = allDataItems.GetOfflineDocuments();
                    var canUpdateDocuments = cachedData?.DataSet?.OfflineDocuments?.Any() ?? false;
                    newOrUpdatedOfflineDocuments = canUpdateDocuments ? newOrUpdatedDataItems.GetOfflineDocuments() : offlineDocuments;
                }

                var dataInstance = new DataInstance
                {
                    DataSet = new DataSet { DataItemRefs = newDataItemRefs, OfflineDocuments = offlineDocuments }, DataItems = allDataItems
                };

                if (cachedData != null)
                {
                    // Equal instances leave the cache untouched, skip saving and raise no
                    // DataChanged.
                    var hasChanges = !cachedData.Equals(dataInstance);
                    if (!hasChanges)
                    {
                        loggingService.LogInformation("DS: Successfully checked remote data. No changes detected");
                        return;
                    }
                }

                // On a first load every item counts as changed and is reported, whatever the
                // caller passed.
                if (cachedData == null)
                {
                    newOrUpdatedDataItems = allDataItems;
                    reportDataChanged = true;
                }

                // The cache is swapped before saving, so readers see the new data even if the save
                // later fails.
                cachedData = dataInstance;
                loggingService.LogInformation("DS: Successfully loaded remote data.");

                if (reportDataChanged)
                {
                    // For example, if only items "A" and "C" were downloaded, handlers receive
                    // their two EntityIds, not the whole list.
                    entityIds = newOrUpdatedDataItems?.Select(x => x.EntityId).ToList();
                }

                // The background save receives no lock, and the method returns before the save
                // finishes.
                if (saveInBackground)
                {
                    // Save new data with newly downloaded attachments on background
                    SaveDataInstanceAsync(dataInstance, newOrUpdatedOfflineDocuments).Forget();
                }
                else
                {
                    await SaveDataInstanceAsync(dataInstance, newOrUpdatedOfflineDocuments).ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException)
            {
                // Covers the ThrowIfCancellationRequested checks, usually triggered by
                // ClearCachedDataAsync or ClearDataAsync. The cache stays as it was, unless
                // cancellation reaches the awaited save after the swap.
                loggingService.LogWarning("DS: Failed loading remote data. The request is canceled");
            }
            catch (DataLoadException)
            {
                // A missing or unsuccessful ref list or item download is shown to the user. Other
                // failures are only logged.
                loggingService.LogWarning("DS: Failed loading remote data. The server returned no items");
                await userInteractionService.DisplayPopupAlertAsync(PopupAlertType.DataLoadingError).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                // Faulted requests from WhenAll and failures of the data transformation end here,
                // logged only.
                loggingService.LogError($"DS: Failed loading remote data. Error: {exception}");
            }
            finally
            {
                // The flag is cleared before DataChanged is sent. Because entityIds is set before
                // the save, handlers are notified even when the awaited save then throws.
                IsLoadingRemoteData = false;

                if (entityIds != null) RaiseDataChanged(entityIds);
            }
        }

        /// <summary>
        /// Saves every document in parallel. It returns true for null or empty input and false if
        /// the token was cancelled or any document save returned false.
        /// </summary>
        private async Task<bool> SaveOfflineDocumentsAsync(IList<OfflineDocument> offlineDocuments, CancellationToken cancellationToken)
        {
            if (offlineDocuments == null || !offlineDocuments.Any()) return true;

            var tasks = offlineDocuments.Select(x => SaveOfflineDocumentAsync(x, cancellationToken)).ToList();
            await Task.WhenAll(tasks).ConfigureAwait(false);

            if (cancellationToken.IsCancellationRequested)
            {
                loggingService.LogWarning("DS: Failed saving offline documents. The request is canceled");
                return false;
            }

            var isSuccessful = tasks.All(t => t.Status == TaskStatus.RanToCompletion && t.Result);

            if (isSuccessful) loggingService.LogInformation("DS: Successfully saved offline documents.");
            else loggingService.LogWarning("DS: Failed saving offline documents.");

            return isSuccessful;
        }

        /// <summary>
        /// With no stored refs, every new ref is returned. Otherwise a ref is kept when its id is
        /// unknown, compared ignoring case, or its date is strictly later. For example, stored "A"
        /// and new "a" with the same date is skipped, a later "a" is kept, and an unknown "B" is
        /// kept. The result holds fresh copies of the refs.
        /// </summary>
        private static IList<DataItemStorageRef> GetNewOrUpdatedDataItemRefs(DataInstance existingDataInstance, IList<DataItemStorageRef> newDataItemRefs)
        {
            var existingDataItemRefs = existingDataInstance?.DataSet?.DataItemRefs;
            return newDataItemRefs.Where(dataItemRef =>
                                       {
                                           if (existingDataItemRefs == null || !existingDataItemRefs.Any()) return true;

                                           var existingDataItemRef = existingDataItemRefs.FirstOrDefault(r => r.Id.Equals(dataItemRef.Id, StringComparison.OrdinalIgnoreCase));
                                           return existingDataItemRef == null || dataItemRef.UpdatedDate > existingDataItemRef.UpdatedDate;
                                       })
                                  .Select(x => new DataItemStorageRef { Id = x.Id, UpdatedDate = x.UpdatedDate }).ToList();
        }

        /// <summary>
        /// Both lists are searched linearly by EntityId ignoring case. Null is returned when
        /// neither list holds the id.
        /// </summary>
        private static DataItem GetNewOrExistingDataItem(string id, IList<DataItem> newDataItems, IList<DataItem> existingDataItems)
        {
            return newDataItems?.FirstOrDefault(d => d.EntityId.Equals(id, StringComparison.OrdinalIgnoreCase)) ??
                   existingDataItems?.FirstOrDefault(d => d.EntityId.Equals(id, StringComparison.OrdinalIgnoreCase));
        }

        private void UpdateIsBusy() => IsBusy = IsLoadingData || IsLoadingLocalData || IsLoadingRemoteData || IsSavingData;

        /// <summary>
        /// The isBusy argument is captured at the time of the change, so a delayed dispatch still
        /// reports that value.
        /// </summary>
        private void RaiseStatusChanged(bool isBusy) =>
            dispatcherService.InvokeOnMainThread(() => { StatusChanged?.Invoke(this, new DataServiceStatusChangedEventArgs(isBusy)); });

        private void RaiseDataChanged(IList<string> entityIds) =>
            dispatcherService.InvokeOnMainThread(() => { DataChanged?.Invoke(this, new DataServiceDataChangedEventArgs(entityIds)); });

        /// <summary>
        /// Only the public Dispose calls this, with disposing set to true. The semaphore and token
        /// source are released once, and later calls return early.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (isDisposed) return;

            if (disposing)
            {
                dataLock.Dispose();
                cancellationTokenSource?.Dispose();
            }

            isDisposed = true;
        }
    }
}
