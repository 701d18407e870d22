/*
 * Persists and restores the app's offline data in one data folder through the storage access and
 * naming services. A save writes every data item concurrently, then writes the data set file only
 * if all items were written, then prunes the folder to the files the new data set still refers to.
 * Loading reverses this: the data set is read first, and its item references drive parallel item
 * loads, where any item that reads back null fails the whole load. The message box and its state
 * are single files, written and read through shared helpers that log the outcome. Reported
 * failures come back as false or null together with a log entry.
 */
namespace CalreMex.EvneRo.Services.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Common;
    using Common.Entities;
    using Common.Exceptions;
    using Common.Interfaces;
    using Common.Services;

    public class DataStorageService : IDataStorageService
    {
        /// <summary>
        /// These display names appear only inside log messages written by the shared save and load
        /// helpers.
        /// </summary>
        private const string MessageBoxDisplayName = "message box";
        private const string MessageBoxStateDisplayName = "message box state";
        private readonly IStorageNamingService storageNamingService;
        private readonly IStorageAccessService storageAccessService;
        private readonly ISettingsService settingsService;
        private readonly ILoggingService loggingService;
        /// <summary>
        /// These three full paths are resolved once at construction, and every later read or write
        /// of these files reuses them.
        /// </summary>
        private readonly string dataSetFileName;
        private readonly string messageBoxFileName;
        private readonly string messageBoxStateFileName;

        public DataStorageService(IStorageNamingService storageNamingService, IStorageAccessService storageAccessService, ISettingsService settingsService,
                                  ILoggingService loggingService)
        {
            this.storageNamingService = storageNamingService;
            this.storageAccessService = storageAccessService;
            this.settingsService = settingsService;
            this.loggingService = loggingService;

            this.dataSetFileName = this.storageNamingService.GetPath(StorageFolder.Data, StorageFile.DataSet);
            this.messageBoxFileName = this.storageNamingService.GetPath(StorageFolder.Data, StorageFile.MessageBox);
            this.messageBoxStateFileName = this.storageNamingService.GetPath(StorageFolder.Data, StorageFile.MessageBoxState);
        }

        /// <summary>
        /// Returns false without touching storage when the instance, its data set or its item list
        /// is null.
        /// </summary>
        public async Task<bool> SaveDataAsync(DataInstance dataInstance, CancellationToken cancellationToken)
        {
            if (dataInstance?.DataSet == null || dataInstance.DataItems == null)
            {
                return false;
            }

            try
            {
                bool isSuccessful = await SaveDataInstanceAsync().ConfigureAwait(false);
                // The token is never passed to the storage calls and is checked only here, after
                // every file has been written. If cancellation has been requested by this point,
                // the new files stay on disk, cleanup is skipped and the catch returns false.
                cancellationToken.ThrowIfCancellationRequested();

                if (isSuccessful)
                {
                    this.loggingService.LogInformation("DSS: Successfully saved data instance");

                    // Cleanup runs only after a full successful save, so files left over from
                    // earlier data are removed only once the replacement set is on disk. Its
                    // result is ignored.
                    await this.CleanUpDataAsync(dataInstance).ConfigureAwait(false);
                }
                else
                {
                    this.loggingService.LogWarning("DSS: Failed saving the data instance");
                }

                return isSuccessful;
            }
            catch (OperationCanceledException)
            {
                this.loggingService.LogWarning("DSS: Failed saving the data because the request was canceled");
                return false;
            }

            // Items are written before the data set, and the data set is written only if every
            // item succeeded. This way, this call never saves a data set file that points at items
            // it failed to write.
            async Task<bool> SaveDataInstanceAsync()
            {
                bool hasSavedData = await SaveDataItemsAsync(dataInstance.DataItems).ConfigureAwait(false);
                if (!hasSavedData)
                {
                    return false;
                }

                hasSavedData = await this.storageAccessService.SaveFileAsync(this.dataSetFileName, dataInstance.DataSet, true).ConfigureAwait(false);

                return hasSavedData;

                async Task<bool> SaveDataItemsAsync(IList<DataItem> dataItems)
                {
                    if (dataItems == null)
                    {
                        return false;
                    }

                    // ToList forces the Select to run here, so every item save is started exactly
                    // once and all of them run concurrently before WhenAll.
                    List<Task<bool>> tasks = dataItems.Select(SaveDataItemAsync).ToList();

                    await Task.WhenAll(tasks).ConfigureAwait(false);

                    // An empty item list yields true, because All over no tasks is true. A single
                    // false or unfinished task makes the whole result false.
                    return tasks.All(x => x.Status == TaskStatus.RanToCompletion && x.Result);
                }

                async Task<bool> SaveDataItemAsync(DataItem dataItem)
                {
                    if (dataItem == null)
                    {
                        return false;
                    }

                    // A blank path from the naming service counts as a failed item and returns
                    // false instead of reaching storage.
                    string dataItemFileName = this.storageNamingService.GetDataItemPath(dataItem.EntityId);
                    if (string.IsNullOrWhiteSpace(dataItemFileName))
                    {
                        return false;
                    }

                    return await this.storageAccessService.SaveFileAsync(dataItemFileName, dataItem, true).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Writes the raw stream to the path the naming service derives for the document. A null
        /// document or a null stream gives false.
        /// </summary>
        public async Task<bool> SaveDocumentAsync(OfflineDocument offlineDocument, System.IO.Stream stream)
        {
            if (offlineDocument == null || stream == null)
            {
                return false;
            }

            string fileName = this.storageNamingService.GetOfflineDocumentPath(offlineDocument);

            return await this.storageAccessService.SaveFileAsync(fileName, stream).ConfigureAwait(false);
        }

        public async Task<bool> SaveMessageBoxAsync(MessageBox messageBox)
        {
            return await this.EncryptAndSaveFileAsync(messageBox, this.messageBoxFileName, MessageBoxDisplayName).ConfigureAwait(false);
        }

        public async Task<bool> SaveMessageBoxStateAsync(MessageBoxState messageBoxState)
        {
            return await this.EncryptAndSaveFileAsync(messageBoxState, this.messageBoxStateFileName, MessageBoxStateDisplayName).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns null and logs a warning when the data set can't be read or its items can't all
        /// be loaded. A data set whose reference list is null or empty also yields null, because
        /// LoadDataItemsAsync returns null for it.
        /// </summary>
        public async Task<DataInstance> LoadDataAsync()
        {
            DataSet dataSet = await this.storageAccessService.LoadFileAsync<DataSet>(this.dataSetFileName, true).ConfigureAwait(false);
            IList<DataItem> dataItems = await LoadDataItemsAsync(dataSet?.DataItemRefs).ConfigureAwait(false);

            if (dataSet == null || dataItems == null)
            {
                this.loggingService.LogWarning("DSS: Failed loading the data instance from isolated storage");

                return null;
            }

            this.loggingService.LogInformation("DSS: Successfully loaded the data instance");

            return new DataInstance {DataSet = dataSet, DataItems = dataItems};

            async Task<IList<DataItem>> LoadDataItemsAsync(IList<DataItemStorageRef> dataItemStorageRefs)
            {
                if (dataItemStorageRefs == null || !dataItemStorageRefs.Any())
                {
                    return null;
                }

                // All item loads start together. Each reference becomes a path through
                // GetDataItemPath, the same call SaveDataItemAsync uses.
                List<Task<DataItem>> tasks = dataItemStorageRefs.Select(LoadDataItemAsync).ToList();
                await Task.WhenAll(tasks).ConfigureAwait(false);

                // Only completed tasks contribute. If none completed, DefaultIfEmpty leaves a
                // single null, so the check below rejects the result. Example: for three
                // references where the second file reads back null, the list is [item, null, item]
                // and the whole load returns null.
                List<DataItem> loadedDataItems = tasks.Where(x => x.Status == TaskStatus.RanToCompletion).Select(x => x.Result).DefaultIfEmpty().ToList();

                return loadedDataItems.Any(x => x == null) ? null : loadedDataItems;

                async Task<DataItem> LoadDataItemAsync(DataItemStorageRef storageRef)
                {
                    string dataItemFileName = this.storageNamingService.GetDataItemPath(storageRef.Id);

                    return await this.storageAccessService.LoadFileAsync<DataItem>(dataItemFileName, true).ConfigureAwait(false);
                }
            }
        }

        public async Task<MessageBox> LoadMessageBoxAsync()
        {
            return await this.LoadAndDecryptFileAsync<MessageBox>(this.messageBoxFileName, MessageBoxDisplayName).ConfigureAwait(false);
        }

        public async Task<MessageBoxState> LoadMessageBoxStateAsync()
        {
            return await this.LoadAndDecryptFileAsync<MessageBoxState>(this.messageBoxStateFileName, MessageBoxStateDisplayName).ConfigureAwait(false);
        }

        /// <summary>
        /// Clears the entire data folder with no keep list, message box files included, and returns
        /// the storage service's result unchanged.
        /// </summary>
        public async Task<bool> ClearDataAsync()
        {
            this.loggingService.LogInformation("DSS: Starting clearing the offline data");

            string dataFolderPath = this.storageNamingService.GetPath(StorageFolder.Data);
            bool isSuccessful = await this.storageAccessService.ClearFolderAsync(dataFolderPath).ConfigureAwait(false);

            if (isSuccessful)
            {
                this.loggingService.LogInformation("DSS: Successfully cleared the offline data");
            }
            else
            {
                this.loggingService.LogError("DSS: Failed clearing the offline data due to a storage or access violation error");
            }

            return isSuccessful;
        }

        /// <summary>
        /// Builds a keep list of bare file names rather than paths: the data set file, one file per
        /// item reference, the file name stored on each offline document, and the two message box
        /// files when notification history is supported. With history switched off, the message box
        /// files are not in the list. Example: references with Ids A and B plus one offline
        /// document give four kept names.
        /// </summary>
        public async Task<bool> CleanUpDataAsync(DataInstance dataInstance)
        {
            var filesToKeep = new List<string> {this.storageNamingService.GetFileName(StorageFile.DataSet)};

            if (dataInstance?.DataSet?.DataItemRefs != null)
            {
                filesToKeep.AddRange(dataInstance.DataSet.DataItemRefs.Select(x => this.storageNamingService.GetDataItemFileName(x.Id)));
            }

            if (dataInstance?.DataSet?.OfflineDocuments != null)
            {
                filesToKeep.AddRange(dataInstance.DataSet.OfflineDocuments.Select(x => x.FileName));
            }

            if (this.settingsService.AppSettings.SupportsNotificationHistory)
            {
                filesToKeep.Add(this.storageNamingService.GetFileName(StorageFile.MessageBox));
                filesToKeep.Add(this.storageNamingService.GetFileName(StorageFile.MessageBoxState));
            }

            string dataFolderPath = this.storageNamingService.GetPath(StorageFolder.Data);
            // The predicate is true for every name absent from the keep list. List.Contains
            // compares strings with ordinal, case-sensitive equality, so a name has to match
            // exactly to count as kept.
            bool isSuccessful = await this.storageAccessService.ClearFolderAsync(dataFolderPath, x => !filesToKeep.Contains(x)).ConfigureAwait(false);

            if (isSuccessful)
            {
                this.loggingService.LogInformation("DSS: Successfully cleaned up the offline data");
            }
            else
            {
                this.loggingService.LogError("DSS: Failed cleaning the offline data due to a storage or access violation error");
            }

            return true;
        }

        /// <summary>
        /// Saves any non-null object to the given path and logs the outcome under the display name.
        /// Null data returns false without writing a log entry.
        /// </summary>
        private async Task<bool> EncryptAndSaveFileAsync<T>(T data, string fileName, string fileDisplayName)
        {
            if (data == null)
            {
                return false;
            }

            bool isSuccessful = await this.storageAccessService.SaveFileAsync(fileName, data, true).ConfigureAwait(false);
            if (isSuccessful)
            {
                this.loggingService.LogInformation($"DSS: Successfully saved the {fileDisplayName} to isolated storage");
            }
            else
            {
                this.loggingService.LogWarning($"DSS: Failed saving the {fileDisplayName} to isolated storage");
            }

            return isSuccessful;
        }

        /// <summary>
        /// Loads the file as T and logs a warning if the result is null. That null is returned to
        /// the caller unchanged.
        /// </summary>
        private async Task<T> LoadAndDecryptFileAsync<T>(string fileName, string fileDisplayName)
        {
            T data = await this.storageAccessService.LoadFileAsync<T>(fileName, true).ConfigureAwait(false);
            if (data == null)
            {
                this.loggingService.LogWarning($"DSS: Failed loading the {fileDisplayName} from isolated storage");
            }
            else
            {
                this.loggingService.LogInformation($"DSS: Successfully loaded the {fileDisplayName} from isolated storage");
            }

            return data;
        }
    }
}
