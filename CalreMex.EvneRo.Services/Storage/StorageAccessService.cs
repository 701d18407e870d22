/*
 * Serializes objects to JSON files and reads them back, with optional encryption, and passes other
 * file operations through to the underlying storage service. Every public operation first checks
 * whether the service is disposed, then waits on a single-slot semaphore, so at most one storage
 * call through this instance runs at a time; the slot is given back in a finally block. Loads and
 * saves get their stream from the storage service, then use the serializer and, when asked, the
 * cryptography service to turn objects into stored bytes or back. Clearing the offline data
 * resolves folder paths through the naming service and clears them while the same lock is held.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Services.Storage
{
    /// <inheritdoc />
    public class StorageAccessService : IStorageAccessService, IDisposable
    {
        /// <summary>
        ///     The storage service.
        /// </summary>
        private readonly IStorageService storageService;

        /// <summary>
        ///     The storage naming service.
        /// </summary>
        private readonly IStorageNamingService storageNamingService;

        /// <summary>
        ///     The Json Serializer
        /// </summary>
        private readonly IJsonSerializer jsonSerializer;

        /// <summary>
        ///     The cryptography Service.
        /// </summary>
        private readonly ICryptographyService cryptographyService;

        /// <summary>
        ///     The logging Service.
        /// </summary>
        private readonly ILoggingService loggingService;

        /// <summary>
        ///     The storage lock.
        /// </summary>
        private SemaphoreSlim storageLock = new SemaphoreSlim(1);

        /// <summary>
        ///     Determines whether dispose has been called.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        ///     Initializes a new instance of the <see cref="StorageAccessService" /> class.
        /// </summary>
        /// <param name="storageService">The storage service.</param>
        /// <param name="storageNamingService">The storage naming service.</param>
        /// <param name="jsonSerializer">The Json Serializer.</param>
        /// <param name="cryptographyService">The cryptography Service.</param>
        /// <param name="loggingService">The logging Service.</param>
        public StorageAccessService(IStorageService storageService, IStorageNamingService storageNamingService,
            IJsonSerializer jsonSerializer, ICryptographyService cryptographyService, ILoggingService loggingService)
        {
            this.storageService = storageService;
            this.storageNamingService = storageNamingService;
            this.jsonSerializer = jsonSerializer;
            this.cryptographyService = cryptographyService;
            this.loggingService = loggingService;
        }

        /// <inheritdoc />
        public async Task<bool> FileExistsAsync(string filePath)
        {
            // After Dispose the lock is null, so every public method returns a neutral result here
            // (false, default or null) before touching it.
            if (isDisposed)
            {
                return false;
            }

            try
            {
                await storageLock.WaitAsync().ConfigureAwait(false);
                return await storageService.FileExistsAsync(filePath).ConfigureAwait(false);
            }
            finally
            {
                storageLock?.Release();
            }
        }

        /// <inheritdoc />
        public async Task<T> LoadFileAsync<T>(string filePath, bool decrypt)
        {
            if (isDisposed)
            {
                return default;
            }

            try
            {
                await storageLock.WaitAsync().ConfigureAwait(false);

                // A missing file is an expected case and is only logged as information, so callers
                // get default(T) for both "not found" and "failed to load".
                if (!await storageService.FileExistsAsync(filePath).ConfigureAwait(false))
                {
                    loggingService.LogInformation($"SAS: Skipped loading file: {filePath}. File not found.");
                    return default;
                }

                var stream = await storageService.GetStreamAsync(filePath).ConfigureAwait(false);

                if (stream == null)
                {
                    loggingService.LogError($"SAS: Error loading file: {filePath}. The file stream is null.");
                    return default;
                }

                using (stream)
                {
                    // Only decryption and deserialization are caught here, which turns a corrupt
                    // or undecryptable file into a logged error and a default result; exceptions
                    // from FileExistsAsync or GetStreamAsync are not caught in this method and
                    // reach the caller after the lock is released.
                    try
                    {
                        T result;

                        if (decrypt)
                        {
                            // Decryption reads the whole stream first, and its output, not the raw
                            // stream, is what gets deserialized.
                            var decryptedData = cryptographyService.Decrypt(stream);
                            result = jsonSerializer.Deserialize<T>(decryptedData);
                        }
                        else
                        {
                            result = jsonSerializer.Deserialize<T>(stream);
                        }

                        loggingService.LogInformation($"SAS: Successfully loaded file: {filePath}");
                        return result;
                    }
                    catch (Exception ex)
                    {
                        loggingService.LogError($"SAS: Error loading file: {filePath}. Error message: {ex.Message}");
                        return default;
                    }
                }
            }
            finally
            {
                storageLock?.Release();
            }
        }

        /// <inheritdoc />
        public async Task<bool> SaveFileAsync<T>(string filePath, T data, bool encrypt)
        {
            if (isDisposed)
            {
                return false;
            }

            try
            {
                await storageLock.WaitAsync().ConfigureAwait(false);

                // There is no existence check before getting the stream, because a save is
                // expected to create the file as well as overwrite it.
                var stream = await storageService.GetStreamAsync(filePath).ConfigureAwait(false);

                if (stream == null)
                {
                    loggingService.LogError($"SAS: Error saving file: {filePath}. The file stream is null.");
                    return false;
                }

                using (stream)
                {
                    bool isSuccessful;

                    // When encrypting, the object is first serialized into an intermediate value,
                    // which the cryptography service then writes into the stream; without
                    // encryption the serializer writes straight into the stream. Either path
                    // reports success as a bool rather than throwing.
                    if (encrypt)
                    {
                        var toEncrypt = jsonSerializer.Serialize<T>(data);

                        isSuccessful = cryptographyService.Encrypt(toEncrypt, stream);
                    }
                    else
                    {
                        isSuccessful = jsonSerializer.Serialize(stream, data);
                    }

                    if (isSuccessful)
                    {
                        loggingService.LogInformation($"SAS: Successfully saved file: {filePath}");
                    }
                    else
                    {
                        loggingService.LogError($"SAS: Error saving file: {filePath}");
                    }

                    return isSuccessful;
                }
            }
            finally
            {
                storageLock?.Release();
            }
        }

        /// <inheritdoc />
        public async Task<bool> SaveFileAsync(string filePath, Stream stream)
        {
            // Invalid input is rejected before the lock is taken and without logging. The caller's
            // stream is not wrapped in a using block here, so this method does not dispose it and
            // the caller still owns it.
            if (isDisposed || string.IsNullOrWhiteSpace(filePath) || stream == null)
            {
                return false;
            }

            try
            {
                await storageLock.WaitAsync().ConfigureAwait(false);

                var isSuccessful = await storageService.SaveStreamAsync(filePath, stream).ConfigureAwait(false);

                if (isSuccessful)
                {
                    loggingService.LogInformation($"SAS: Successfully saved file: {filePath}");
                }
                else
                {
                    loggingService.LogError($"SAS: Error saving file: {filePath}");
                }

                return isSuccessful;
            }
            finally
            {
                storageLock?.Release();
            }
        }

        /// <inheritdoc />
        public async Task<bool> DeleteFileAsync(string filePath)
        {
            if (isDisposed)
            {
                return false;
            }

            try
            {
                await storageLock.WaitAsync().ConfigureAwait(false);

                // Deleting a file that does not exist counts as success and returns true, which
                // makes repeated deletes harmless.
                if (!await storageService.FileExistsAsync(filePath).ConfigureAwait(false))
                {
                    loggingService.LogInformation($"SAS: Skipped deleting file: {filePath}. File not found.");
                    return true;
                }

                var isSuccessful = await storageService.DeleteFileAsync(filePath).ConfigureAwait(false);

                if (isSuccessful)
                {
                    loggingService.LogInformation($"SAS: Successfully deleted file: {filePath}");
                }
                else
                {
                    // A failed delete is logged only as a warning and reported through the false
                    // return value.
                    loggingService.LogWarning($"SAS: Error deleting file: {filePath}");
                }

                return isSuccessful;
            }
            finally
            {
                storageLock?.Release();
            }
        }

        /// <inheritdoc />
        public async Task<bool> ClearDataAsync()
        {
            if (isDisposed)
            {
                return false;
            }

            try
            {
                await storageLock.WaitAsync().ConfigureAwait(false);
                loggingService.LogInformation("SAS: Starting clearing the offline data");

                // Application maps to the root folder name, so clearing it clears files in the
                // storage root itself.
                var storageFolders = new List<StorageFolder>
                {
                    StorageFolder.Data,
                    StorageFolder.Application
                };

                // The private helper is called, not the public ClearFolderAsync, because this
                // method already holds the lock and the public method would wait on it forever.
                return await ClearStorageFoldersAsync(storageFolders).ConfigureAwait(false);
            }
            finally
            {
                storageLock?.Release();
            }
        }

        /// <inheritdoc />
        public async Task<bool> ClearFolderAsync(string path, Func<string, bool> filter = null)
        {
            if (isDisposed)
            {
                return false;
            }

            try
            {
                await storageLock.WaitAsync().ConfigureAwait(false);
                return await storageService.ClearFolderAsync(path, filter).ConfigureAwait(false);
            }
            finally
            {
                storageLock?.Release();
            }
        }

        /// <inheritdoc />
        public async Task<IList<string>> GetFileNamesAsync(string path)
        {
            if (isDisposed)
            {
                return null;
            }

            try
            {
                await storageLock.WaitAsync().ConfigureAwait(false);
                return await storageService.GetFileNamesAsync(path).ConfigureAwait(false);
            }
            finally
            {
                storageLock?.Release();
            }
        }

        /// <inheritdoc />
        public void Dispose() => Dispose(true);

        /// <summary>
        ///     Clears specified storage folders
        /// </summary>
        /// <param name="storageFolders">List of storage folders to clear</param>
        /// <returns>Task</returns>
        private async Task<bool> ClearStorageFoldersAsync(IList<StorageFolder> storageFolders)
        {
            // A null or empty list returns false, so "nothing to clear" is reported the same way
            // as a failure.
            if (storageFolders == null || !storageFolders.Any())
            {
                return false;
            }

            // Distinct makes a folder listed twice get cleared only once. Select only builds the
            // tasks; Task.WhenAll below starts them, so every folder is cleared at the same time
            // under the one lock this caller holds.
            var tasks = storageFolders
                .Distinct()
                .Select(ClearStorageFolderAsync);

            var results = await Task.WhenAll(tasks).ConfigureAwait(false);

            // The result is true only when every folder was cleared; for example, results of {
            // true, false } give false. Every folder is still attempted, even if an earlier one
            // fails.
            return results.All(x => x);
        }

        /// <summary>
        ///     Clears specified storage folder.
        /// </summary>
        /// <param name="storageFolder">Storage folder to clear.</param>
        /// <returns>Task</returns>
        private async Task<bool> ClearStorageFolderAsync(StorageFolder storageFolder)
        {
            // No lock is taken here, so this must only be called while the caller already holds
            // storageLock, as ClearDataAsync does.
            var storageFolderPath = storageNamingService.GetPath(storageFolder);
            var isSuccessful = await storageService.ClearFolderAsync(storageFolderPath, null).ConfigureAwait(false);

            // Only success is logged here; a failure shows up just as false in the combined
            // result.
            if (isSuccessful)
            {
                loggingService.LogInformation($"SAS: Successfully cleared storage folder: {storageFolder}");
            }

            return isSuccessful;
        }

        /// <summary>
        ///     Disposes of the managed and unmanaged resources.
        /// </summary>
        /// <param name="disposing">Determines whether managed resources should be disposed.</param>
        private void Dispose(bool disposing)
        {
            // Calling Dispose more than once is a no-op.
            if (isDisposed)
            {
                return;
            }

            if (disposing)
            {
                storageLock?.Dispose();
                // Setting the field to null is why the finally blocks call Release through a
                // null-conditional.
                storageLock = null;
            }

            isDisposed = true;
        }
    }
}
