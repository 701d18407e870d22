/*
 * Builds and holds the app's single Unity dependency container, registers each listed application
 * service in it as a per-container singleton, and runs a start-up sequence that brings those
 * services up in a fixed order and ends by navigating to the default view. A platform service
 * locator must be registered first, because service registration hands the new container to it.
 * After that, InitializeAsync builds the container, and only then does Resolve work. Many start-up
 * steps resolve a service and discard the result, which forces that singleton's constructor to run
 * at that point in the order. Dispose releases the container, after which Resolve no longer works.
 */
namespace CalreMex.EvneRo.Forms.Services
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using CalreMex.EvneRo.Common;
    using CalreMex.EvneRo.Common.Attributes;
    using CalreMex.EvneRo.Common.Interfaces;
    using CalreMex.EvneRo.Common.Logging;
    using CalreMex.EvneRo.Localization;
    using CalreMex.EvneRo.Services;
    using CalreMex.EvneRo.Services.Analytics;
    using CalreMex.EvneRo.Services.Application;
    using CalreMex.EvneRo.Services.Authentication;
    using CalreMex.EvneRo.Services.Comparers;
    using CalreMex.EvneRo.Services.Communication;
    using CalreMex.EvneRo.Services.Cryptography;
    using CalreMex.EvneRo.Services.Data;
    using CalreMex.EvneRo.Services.DateTime;
    using CalreMex.EvneRo.Services.DeepLink;
    using CalreMex.EvneRo.Services.DeviceInformation;
    using CalreMex.EvneRo.Services.EntityAction;
    using CalreMex.EvneRo.Services.Logging;
    using CalreMex.EvneRo.Services.Messaging;
    using CalreMex.EvneRo.Services.PushNotifications;
    using CalreMex.EvneRo.Services.Security;
    using CalreMex.EvneRo.Services.Serializers;
    using CalreMex.EvneRo.Services.Settings;
    using CalreMex.EvneRo.Services.Storage;
    using CalreMex.EvneRo.Services.Support;
    using CalreMex.EvneRo.Services.UserActivity;
    using CalreMex.EvneRo.Services.UserInteraction;
    using Unity;
    using Unity.Lifetime;
    using Xamarin.Forms;
    using JsonSerializer = CalreMex.EvneRo.Services.Serializers.JsonSerializer;
    using XmlSerializer = CalreMex.EvneRo.Services.Serializers.XmlSerializer;

    public sealed class ServiceLocator : IServiceLocator
    {
        /// <summary>
        /// Lazy&lt;T&gt; built this way uses its default thread-safe mode, so concurrent first
        /// reads of Instance still create only one locator.
        /// </summary>
        private static readonly Lazy<IServiceLocator> LazyInstance = new Lazy<IServiceLocator>(() => new ServiceLocator());

        /// <summary>
        /// Null until InitializeAsync runs and null again after Dispose; Resolve dereferences it
        /// directly, so calls outside that window throw NullReferenceException.
        /// </summary>
        private UnityContainer container;
        /// <summary>
        /// Set by RegisterPlatformServiceLocator and used without a null check in RegisterServices,
        /// so it must be set before InitializeAsync is called.
        /// </summary>
        private IPlatformServiceLocator platformServiceLocator;
        private bool isDisposed;

        /// <summary>
        /// Private, so the lazy Instance is the only way to obtain a locator; that is why
        /// Instance.Resolve inside InitializeAsync reaches the same container as this.container.
        /// </summary>
        private ServiceLocator()
        {
        }

        /// <summary>
        /// The single service locator instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static IServiceLocator Instance => LazyInstance.Value;

        /// <summary>
        /// A later call replaces an earlier one; only the locator held when InitializeAsync runs
        /// takes part in registration.
        /// </summary>
        public void RegisterPlatformServiceLocator(IPlatformServiceLocator platformServiceLocator) => this.platformServiceLocator = platformServiceLocator;

        /// <summary>
        /// Resolves the specified concrete.
        /// </summary>
        /// <typeparam name="T">Object type</typeparam>
        public T Resolve<T>() => container.Resolve<T>();

        public void Dispose() => this.Dispose(true);

        /// <summary>
        /// Initializes all the services that are being used for this app.  All are treated as a singleton instance per app instance.
        /// </summary>
        /// <returns>No Return</returns>
        public async Task InitializeAsync()
        {
            // A fresh container is created on every call, and all registrations are made into it
            // before anything is resolved.
            this.container = new UnityContainer();
            this.RegisterServices();

            // Logging is resolved first because it is registered as the already existing
            // Logger.Current instance, so it needs no other service to have been built.
            var loggingService = this.container.Resolve<ILoggingService>();
            loggingService.LogInformation("SL: Started initializing application services");

            // Only the worker thread limit is logged; the completion-port limit is discarded.
            ThreadPool.GetMaxThreads(out var maxWorkerThreads, out _);
            loggingService.LogInformation($"SL: Maximum number of thread pool worker threads: {maxWorkerThreads}");

            var storageService = this.container.Resolve<IStorageService>();
            var storageNamingService = this.container.Resolve<IStorageNamingService>();
            // The data folder is created if missing before the logging persistence service and the
            // later services are constructed.
            string dataFolder = storageNamingService.GetPath(StorageFolder.Data);
            if (!await storageService.FolderExistsAsync(dataFolder))
            {
                await storageService.CreateFolderAsync(dataFolder);
            }

            // Resolving a container-controlled type constructs and caches its singleton; the
            // result is discarded and only the construction at this point in the order matters.
            this.container.Resolve<ILoggingPersistenceService>();

            // Must go before App Center Init Service to ensure culture is set before app center initialises.
            var deviceInformationService = Instance.Resolve<IDeviceInformationService>();
            LocalizedResources.Culture = deviceInformationService.CurrentCultureInfo;

            this.container.Resolve<IAppCenterInitService>();
            // Awaited, so the app state service has finished initializing before settings are
            // loaded.
            await this.container.Resolve<IAppStateService>().InitializeAsync(true);

            // Initialize App Settings and provide a unique device identifier if one has not already been provided.
            var settingsService = this.container.Resolve<ISettingsService>();
            await settingsService.InitializeAsync();
            // Example: on a first launch AppInstanceId is empty, so a new GUID is stored and
            // saved; later launches find it set and keep it, so the id stays stable while the
            // saved settings persist.
            if (string.IsNullOrWhiteSpace(settingsService.AppSettings.AppInstanceId))
            {
                settingsService.AppSettings.AppInstanceId = Guid.NewGuid().ToString();
                await settingsService.SaveAppSettingsAsync();
            }

            this.container.Resolve<IDataBackupService>();
            this.container.Resolve<INetworkInformationService>();
            this.container.Resolve<IScreenOrientationService>();
            var brandingService = this.container.Resolve<IBrandingService>();
            brandingService.Initialize();

            // The cast below relies on INavigationService being registered as NavigationService;
            // changing that mapping makes it throw InvalidCastException.
            // Xamarin.Forms.Application.Current must already exist when this runs.
            var navigationService = this.container.Resolve<INavigationService>();
            ((NavigationService)navigationService).Initialize(Xamarin.Forms.Application.Current);
            // These singletons are constructed for their side effects before the first navigation.
            this.container.Resolve<ISessionTimeoutService>();
            this.container.Resolve<IDataUpdateNotificationService>();
            this.container.Resolve<IPushNotificationHandlingService>();
            this.container.Resolve<IDataCheckingService>();

            var viewDescriptorFactory = this.container.Resolve<IViewDescriptorFactory>();
            // Navigation comes last, after all services above exist.
            await navigationService.NavigateAsync(viewDescriptorFactory.GetDefaultViewDescriptor());

            loggingService.LogInformation("SL: Finished initializing application services");
        }

        private void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here, so the container is disposed at most once.
            if (this.isDisposed) return;

            if (disposing && container != null)
            {
                container.Dispose();
                container = null;
            }

            this.isDisposed = true;
        }

        /// <summary>
        /// Register the types that will be used by the software.
        /// </summary>
        /// <returns>No Return</returns>
        [ContainsLegacyApiCode]
        private void RegisterServices()
        {
            // Registering the locator itself lets services receive IServiceLocator through
            // constructor injection.
            this.container.RegisterInstance(typeof(IServiceLocator), Instance);
            // Platform registrations are made before the application ones. A later Unity
            // registration of the same interface replaces the default mapping, so any interface
            // also registered below resolves to the application type.
            this.platformServiceLocator.RegisterPlatformServices(this.container);

            //Register app services; Singleton instance for each type
            container.RegisterInstance<ILoggingService>(Logger.Current);

            // ContainerControlledLifetimeManager keeps one instance per container, created on
            // first Resolve with its constructor parameters resolved from the same container; for
            // example, ViewArgsComparer receives the IJsonSerializer singleton.
            container.RegisterType<IDateTimeService, DateTimeService>(new ContainerControlledLifetimeManager());
            container.RegisterType<ILoggingPersistenceService, LoggingPersistenceService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IAppLifetimeService, AppLifetimeService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDeviceInformationService, DeviceInformationService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IAppCenterInitService, AppCenterInitService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IScreenOrientationService, ScreenOrientationService>(new ContainerControlledLifetimeManager());

            container.RegisterType<IStorageService, StorageService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IStorageNamingService, StorageNamingService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IStorageAccessService, StorageAccessService>(new ContainerControlledLifetimeManager());

            container.RegisterType<IJsonSerializer, JsonSerializer>(new ContainerControlledLifetimeManager());
            container.RegisterType<IXmlSerializer, XmlSerializer>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICryptographyService, CryptographyService>(new ContainerControlledLifetimeManager());

            container.RegisterType<IViewArgsComparer, ViewArgsComparer>(new ContainerControlledLifetimeManager());
            container.RegisterType<IViewDescriptorComparer, ViewDescriptorComparer>(new ContainerControlledLifetimeManager());

            container.RegisterType<IUserInteractionService, UserInteractionService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IUserActivityService, UserActivityService>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISettingsService, SettingsService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IBrandingService, BrandingService>(new ContainerControlledLifetimeManager());

            container.RegisterType<IXmlHttpClient, XmlHttpClient>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICommunicationService, CommunicationService>(new ContainerControlledLifetimeManager());

            container.RegisterType<IDataStorageService, DataStorageService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IPushNotificationHandlingService, PushNotificationHandlingService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDataTransformationService, DataTransformationService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDataService, DataService>(new ContainerControlledLifetimeManager());

            container.RegisterType<IAuthenticationService, AuthenticationService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IViewDescriptorFactory, ViewDescriptorFactory>(new ContainerControlledLifetimeManager());
            container.RegisterType<INavigationService, NavigationService>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISessionTimeoutService, SessionTimeoutService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IAppResetService, AppResetService>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISecurityService, SecurityService>(new ContainerControlledLifetimeManager());

            container.RegisterType<IDataUpdateNotificationService, DataUpdateNotificationService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IEntityActionService, EntityActionService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDocumentHandlingService, DocumentHandlingService>(new ContainerControlledLifetimeManager());
            container.RegisterType<ISupportInfoService, SupportInfoService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IAnalyticsService, AnalyticsService>(new ContainerControlledLifetimeManager());

            container.RegisterType<IMessagingService, MessagingService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDataCheckingService, DataCheckingService>(new ContainerControlledLifetimeManager());

            container.RegisterType<IDeepLinkService, DeepLinkService>(new ContainerControlledLifetimeManager());
        }
    }
}
