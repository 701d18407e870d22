/*
 * Loads, holds, saves and resets the app's AppSettings in a JSON file, and exposes an
 * AppConfiguration and a live managed-configuration mirror. InitializeAsync must complete before
 * the three properties are read; until the load sets isInitialized they throw
 * InvalidOperationException. initializeLock guards the initialization state, and the single-slot
 * storageLock lets only one load or save touch the file at a time. The constructor subscribes to
 * ConfigChanged, and Dispose unsubscribes and disposes the semaphore.
 */
namespace CalreMex.EvneRo.Services.Settings
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using CalreMex.EvneRo.Common;
    using CalreMex.EvneRo.Common.Interfaces;

    public class SettingsService : ISettingsService
    {
        /// <summary>
        /// Only settings created because none could be loaded start with IsFirstTimeRun true.
        /// </summary>
        private const bool IsFirstTimeRunDefault = true;

        private readonly object initializeLock = new object();

        private readonly IStorageService storageService;
        private readonly IJsonSerializer jsonSerializer;
        private readonly ILoggingService loggingService;
        private readonly IManagedAppConfigService managedAppConfigService;
        private readonly AppConfiguration appConfiguration;
        private readonly ObservableManagedAppConfig managedAppConfig;
        private readonly string appSettingsFilePath;

        /// <summary>
        /// A SemaphoreSlim is used rather than a lock statement because the file work awaits while
        /// it holds the slot.
        /// </summary>
        private SemaphoreSlim storageLock = new SemaphoreSlim(1);

        private bool isInitialized;
        /// <summary>
        /// Shared by concurrent InitializeAsync callers, so they all await the same load.
        /// </summary>
        private Task initializeTask;
        private IAppSettings appSettings;
        private bool isDisposed;

        public SettingsService(
            IStorageService storageService,
            IJsonSerializer jsonSerializer,
            ILoggingService loggingService,
            IStorageNamingService storageNamingService,
            IManagedAppConfigService managedAppConfigService)
        {
            this.storageService = storageService;
            this.jsonSerializer = jsonSerializer;
            this.loggingService = loggingService;
            this.managedAppConfigService = managedAppConfigService;
            this.managedAppConfigService.ConfigChanged += this.OnManagedAppConfigServiceConfigChanged;
            this.appConfiguration = new AppConfiguration();
            this.managedAppConfig = new ObservableManagedAppConfig(this.managedAppConfigService.Configuration);
            this.appSettingsFilePath = storageNamingService.GetPath(StorageFolder.Application, StorageFile.AppSettings);
        }

        public event EventHandler<SettingsServiceAppSettingsResetEventArgs> AppSettingsReset;

        public IAppConfiguration AppConfiguration
        {
            get
            {
                lock (this.initializeLock)
                {
                    // Reading the flag under the same lock that LoadAppSettingsAsync takes when it
                    // sets the flag makes a value set on another thread visible here.
                    if (!this.isInitialized)
                    {
                        throw new InvalidOperationException(
                            $"The class is not initialized. Please, call {nameof(this.InitializeAsync)} before accessing the property.");
                    }
                }

                return this.appConfiguration;
            }
        }

        public IObservableManagedAppConfig ManagedAppConfig
        {
            get
            {
                lock (this.initializeLock)
                {
                    if (!this.isInitialized)
                    {
                        throw new InvalidOperationException(
                            $"The class is not initialized. Please, call {nameof(this.InitializeAsync)} before accessing the property.");
                    }
                }

                return this.managedAppConfig;
            }
        }

        public IAppSettings AppSettings
        {
            get
            {
                lock (this.initializeLock)
                {
                    if (!this.isInitialized)
                    {
                        throw new InvalidOperationException(
                            $"The class is not initialized. Please, call {nameof(this.InitializeAsync)} before accessing the property.");
                    }
                }

                return this.appSettings;
            }
        }

        public async Task InitializeAsync()
        {
            Task load;
            lock (this.initializeLock)
            {
                // A second call waits for the load already started and does not load the file
                // again; a call after a failed load loads it again.
                if (this.initializeTask == null || this.initializeTask.IsFaulted)
                {
                    // The load runs synchronously up to its first incomplete await while this lock
                    // is held; Monitor locks are reentrant, so if it reaches its own lock on
                    // initializeLock on this thread it does not block.
                    this.initializeTask = this.LoadAppSettingsAsync();
                }

                load = this.initializeTask;
            }

            // Awaited outside the lock; an exception from the load reaches every caller awaiting
            // this task.
            await load.ConfigureAwait(false);
        }

        public async Task<bool> SaveAppSettingsAsync()
        {
            var isSuccessful = false;

            try
            {
                await this.storageLock.WaitAsync().ConfigureAwait(false);
                // When the storage service returns no stream, isSuccessful stays false and an
                // error is logged.
                using (var stream = await this.storageService.GetStreamAsync(this.appSettingsFilePath).ConfigureAwait(false))
                {
                    if (stream != null)
                    {
                        // Reading AppSettings throws unless initialization has set isInitialized;
                        // the load sets it before it calls this method.
                        isSuccessful = this.jsonSerializer.Serialize(stream, this.AppSettings as AppSettings);
                    }
                }
            }
            finally
            {
                this.storageLock.Release();
            }

            if (isSuccessful)
            {
                this.loggingService.LogInformation("SS: Successfully saved application settings");
            }
            else
            {
                this.loggingService.LogError("SS: Error saving application settings");
            }

            return isSuccessful;
        }

        public async Task<bool> ResetAppSettingsAsync()
        {
            // Reads the field directly, so appSettings must already have been loaded by
            // InitializeAsync.
            var appInstanceId = this.appSettings.AppInstanceId;
            var pushNotificationDeviceToken = this.appSettings.PushNotificationDeviceToken;
            var oldAppSettings = this.appSettings;
            // Only the instance id and the device token survive; every other value returns to its
            // default, including IsFirstTimeRun as false.
            this.appSettings = new AppSettings
            {
                AppInstanceId = appInstanceId,
                PushNotificationDeviceToken = pushNotificationDeviceToken
            };
            // Handlers receive both objects before the new one is saved, and the event is raised
            // even if that save then fails.
            this.AppSettingsReset?.Invoke(this, new SettingsServiceAppSettingsResetEventArgs(oldAppSettings, this.appSettings));
            return await this.SaveAppSettingsAsync();
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        private async Task LoadAppSettingsAsync()
        {
            var saveAppSettings = false;

            try
            {
                await this.storageLock.WaitAsync().ConfigureAwait(false);
                // Cleared first so that a missing file, a null stream or a failed deserialization,
                // which returns null, all fall through to creating new settings with a new
                // AppInstanceId.
                this.appSettings = null;
                if (await this.storageService.FileExistsAsync(this.appSettingsFilePath).ConfigureAwait(false))
                {
                    using (var stream = await this.storageService.GetStreamAsync(this.appSettingsFilePath).ConfigureAwait(false))
                    {
                        if (stream != null)
                        {
                            this.appSettings = this.jsonSerializer.Deserialize<AppSettings>(stream);
                        }
                    }
                }

                // Example: with no file, this creates settings with IsFirstTimeRun true and a new
                // Guid and saves them; on the next run the loaded true is set to false and saved
                // again; on later runs the value is already false and nothing is saved.
                if (this.appSettings == null)
                {
                    this.appSettings = new AppSettings { IsFirstTimeRun = IsFirstTimeRunDefault, AppInstanceId = Guid.NewGuid().ToString() };
                    saveAppSettings = true;
                }
                else if (this.appSettings.IsFirstTimeRun)
                {
                    this.appSettings.IsFirstTimeRun = false;
                    saveAppSettings = true;
                }

                // The properties can be read from here on, once the settings exist.
                lock (this.initializeLock)
                {
                    this.isInitialized = true;
                }
            }
            finally
            {
                this.storageLock.Release();
            }

            // The save runs only after the finally block has released storageLock; SemaphoreSlim
            // is not reentrant, so saving while the slot is still held would wait forever.
            if (!saveAppSettings)
            {
                return;
            }

            await this.SaveAppSettingsAsync().ConfigureAwait(false);
        }

        private void OnManagedAppConfigServiceConfigChanged(object sender, ManagedAppConfigServiceConfigChangedEventArgs e)
        {
            // A null event argument passes null to Update, which clears the URL and username and
            // sets every flag to false.
            this.managedAppConfig.Update(e?.Configuration);
        }

        private void Dispose(bool disposing)
        {
            // Repeated calls return here, so the unsubscribe and the semaphore disposal happen
            // only once.
            if (this.isDisposed)
            {
                return;
            }

            if (disposing)
            {
                this.managedAppConfigService.ConfigChanged -= this.OnManagedAppConfigServiceConfigChanged;
                this.storageLock.Dispose();
                this.storageLock = null;
            }

            this.isDisposed = true;
        }
    }
}
