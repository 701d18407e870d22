/*
 * Holds screen states in memory as JSON strings keyed by instance id, and writes the whole
 * dictionary to one file after each change. A single semaphore covers every public method, so
 * loading, reading and writing never interleave, and the file write happens inside the lock. Until
 * InitializeAsync runs, the dictionary is empty. States are serialized when set and deserialized
 * on each read, so later changes to the object passed in do not alter what is stored.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Services.Application
{
    /// <summary>
    /// Keeps each screen's saved state (written when the app is suspended) in the AppState file,
    /// as JSON text per instance id, so a screen rebuilt after the process was ended gets it back.
    /// </summary>
    public class DefaultAppStateService : IAppStateService
    {
        private readonly IStorageAccessService storageAccessService;
        private readonly IJsonSerializer jsonSerializer;
        private readonly ILoggingService loggingService;
        private readonly string appStateFilePath;
        /// <summary>
        /// Count of one: each public method holds it for its whole body, including the file write
        /// in SaveAsync.
        /// </summary>
        private readonly SemaphoreSlim stateLock = new SemaphoreSlim(1);

        /// <summary>
        /// Replaced as a whole by InitializeAsync; the values are JSON text, not objects.
        /// </summary>
        private Dictionary<string, string> states = new Dictionary<string, string>();

        public DefaultAppStateService(
            IStorageAccessService storageAccessService,
            IStorageNamingService storageNamingService,
            IJsonSerializer jsonSerializer,
            ILoggingService loggingService)
        {
            this.storageAccessService = storageAccessService;
            this.jsonSerializer = jsonSerializer;
            this.loggingService = loggingService;
            // The path is resolved once here and used for every load, save and delete.
            this.appStateFilePath = storageNamingService.GetPath(StorageFolder.Application, StorageFile.AppState);
        }

        /// <summary>
        /// Loads the saved states, or, when they should not be restored, starts empty and removes
        /// the file.
        /// </summary>
        public async Task InitializeAsync(bool shouldRestoreState)
        {
            await stateLock.WaitAsync().ConfigureAwait(false);
            try
            {
                if (shouldRestoreState)
                {
                    // A null result from the load becomes an empty dictionary, so later lookups
                    // need no null check.
                    states = await storageAccessService.LoadFileAsync<Dictionary<string, string>>(appStateFilePath, false).ConfigureAwait(false)
                             ?? new Dictionary<string, string>();
                }
                else
                {
                    states = new Dictionary<string, string>();
                    await storageAccessService.DeleteFileAsync(appStateFilePath).ConfigureAwait(false);
                }
            }
            finally
            {
                stateLock.Release();
            }

            loggingService.LogInformation($"ASS: Initialized with {states.Count} saved view states");
        }

        public async Task<bool> HasStateAsync(string instanceId)
        {
            await stateLock.WaitAsync().ConfigureAwait(false);
            try
            {
                // A null id answers false rather than reaching ContainsKey.
                return instanceId != null && states.ContainsKey(instanceId);
            }
            finally
            {
                stateLock.Release();
            }
        }

        public async Task<T> GetStateAsync<T>(string instanceId) where T : class
        {
            await stateLock.WaitAsync().ConfigureAwait(false);
            try
            {
                // Null for a null or unknown id; otherwise the stored text is turned back into a
                // T.
                return instanceId != null && states.TryGetValue(instanceId, out var state) ? jsonSerializer.Deserialize<T>(state) : null;
            }
            finally
            {
                stateLock.Release();
            }
        }

        public async Task SetStateAsync<T>(string instanceId, T state) where T : class
        {
            await stateLock.WaitAsync().ConfigureAwait(false);
            try
            {
                // Overwrites any earlier state for the id, and the whole file is rewritten every
                // time.
                states[instanceId] = jsonSerializer.Serialize(state);
                await SaveAsync().ConfigureAwait(false);
            }
            finally
            {
                stateLock.Release();
            }
        }

        public async Task ClearStateAsync(string instanceId)
        {
            await stateLock.WaitAsync().ConfigureAwait(false);
            try
            {
                // The file is rewritten only when an entry was actually removed.
                if (instanceId != null && states.Remove(instanceId))
                {
                    await SaveAsync().ConfigureAwait(false);
                }
            }
            finally
            {
                stateLock.Release();
            }
        }

        private async Task SaveAsync()
        {
            // A failed save is only logged. The in-memory dictionary keeps the change, so reads
            // still see it and the next successful save writes it out.
            if (!await storageAccessService.SaveFileAsync(appStateFilePath, states, false).ConfigureAwait(false))
            {
                loggingService.LogError("ASS: Error saving the view states");
            }
        }
    }
}
