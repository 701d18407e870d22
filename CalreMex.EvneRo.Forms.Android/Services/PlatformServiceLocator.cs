/*
 * Registers Android implementations of the shared service interfaces in a Unity container, so that
 * shared code can resolve them by interface. The container is kept in a field and the method fills
 * it with one mapping per interface. Each mapping is given its own
 * ContainerControlledLifetimeManager, so the container creates each service once and hands out
 * that same instance on every later resolve.
 */
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Services.Application;
using Unity;
using Unity.Lifetime;

namespace CalreMex.EvneRo.Forms.Android.Services
{
    /// <summary>
    /// Provides the platform service registrations.
    /// </summary>
    /// <seealso cref="IPlatformServiceLocator" />
    public class PlatformServiceLocator : IPlatformServiceLocator
    {
        private IUnityContainer container;

        /// <summary>
        /// Registers the platform services.
        /// </summary>
        /// <param name="container">The container.</param>
        public void RegisterPlatformServices(IUnityContainer container)
        {
            // The container is stored even when it is null, so a null call leaves the field null.
            this.container = container;

            // With no container there is nothing to register into, and the method returns without
            // any mappings.
            if (this.container == null)
            {
                return;
            }

            // Each registration needs a fresh lifetime manager, because a
            // ContainerControlledLifetimeManager holds the single instance of one registration.
            // The using block disposes the manager once the registration call returns.
            using (var lifetimeManager = new ContainerControlledLifetimeManager())
            {
                this.container.RegisterType<IAppStateService, DefaultAppStateService>(lifetimeManager);
            }

            using (var lifetimeManager = new ContainerControlledLifetimeManager())
            {
                this.container.RegisterType<IDispatcherService, DispatcherService>(lifetimeManager);
            }

            using (var lifetimeManager = new ContainerControlledLifetimeManager())
            {
                this.container.RegisterType<IPlatformBrandingService, PlatformBrandingService>(lifetimeManager);
            }

            using (var lifetimeManager = new ContainerControlledLifetimeManager())
            {
                this.container.RegisterType<IPlatformInformationService, PlatformInformationService>(lifetimeManager);
            }

            using (var lifetimeManager = new ContainerControlledLifetimeManager())
            {
                this.container.RegisterType<INetworkInformationService, NetworkInformationService>(lifetimeManager);
            }

            using (var lifetimeManager = new ContainerControlledLifetimeManager())
            {
                this.container.RegisterType<IPlatformNavigationService, PlatformNavigationService>(lifetimeManager);
            }

            using (var lifetimeManager = new ContainerControlledLifetimeManager())
            {
                this.container.RegisterType<IPlatformTaskService, PlatformTaskService>(lifetimeManager);
            }

            using (var lifetimeManager = new ContainerControlledLifetimeManager())
            {
                this.container.RegisterType<IPopupAlertService, PopupAlertService>(lifetimeManager);
            }

            using (var lifetimeManager = new ContainerControlledLifetimeManager())
            {
                // PopupMenuService reads MainActivity.ActivityContext in its constructor. As a
                // single instance, it keeps the activity context from its first resolve.
                this.container.RegisterType<IPopupMenuService, PopupMenuService>(lifetimeManager);
            }

            using (var lifetimeManager = new ContainerControlledLifetimeManager())
            {
                // PlatformMessagingService resolves IPushNotificationService and casts the result
                // to PushNotificationService. This mapping is what lets that cast succeed and
                // routes incoming messages and new tokens to the single instance.
                this.container.RegisterType<IPushNotificationService, PushNotificationService>(lifetimeManager);
            }

            using (var lifetimeManager = new ContainerControlledLifetimeManager())
            {
                this.container.RegisterType<IBiometricAuthenticationService, BiometricAuthenticationService>(lifetimeManager);
            }

            using (var lifetimeManager = new ContainerControlledLifetimeManager())
            {
                this.container.RegisterType<IManagedAppConfigService, ManagedAppConfigService>(lifetimeManager);
            }

            using (var lifetimeManager = new ContainerControlledLifetimeManager())
            {
                this.container.RegisterType<IDataBackupService, DataBackupService>(lifetimeManager);
            }
        }
    }
}
