/*
 * Provides device and build details. Assembly metadata and the platform values for operating
 * system version, platform type and scale factor are each read once and cached in thread-safe Lazy
 * fields, while screen size, orientation and culture are read live on every access. It re-raises
 * the platform service's orientation, size and soft-input events as its own events, with this
 * service as the sender and new event args. The constructor subscribes to those three events and
 * Dispose removes the subscriptions; StorageRootPath comes from a FileSystem created once in the
 * constructor.
 */
#region using Directives

using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;
using Plugin.NetStandardStorage.Implementations;

#endregion

namespace CalreMex.EvneRo.Services.DeviceInformation
{
    public class DeviceInformationService : IDeviceInformationService, IDisposable
    {
        #region Fields

        private readonly IPlatformInformationService platformInformationService;
        /// <summary>
        /// These Lazy fields compute their value on first read and keep it for the lifetime of the
        /// service, so later changes to the underlying value are not seen.
        /// </summary>
        private readonly Lazy<string> buildDate;
        private readonly Lazy<string> buildVersion;
        private readonly Lazy<string> codeBaseVersion;
        private readonly Lazy<string> copyright;
        private readonly Lazy<string> description;
        private readonly Lazy<bool> isAppStoreBuild;
        private readonly Lazy<bool> isDebugBuild;
        private readonly Lazy<string> operatingSystemVersion;
        private readonly Lazy<PlatformType> platformType;
        private readonly Lazy<double> screenScaleFactor;
        private readonly FileSystem fileSystem;
        private bool isDisposed;

        #endregion


        #region Constructors

        public DeviceInformationService(IPlatformInformationService platformInformationService)
        {
            this.platformInformationService = platformInformationService;
            // These subscriptions keep this instance referenced by the platform service until
            // Dispose removes them.
            this.platformInformationService.OrientationChanged += OnPlatformInformationServiceOrientationChanged;
            this.platformInformationService.SizeChanged += OnPlatformInformationServiceSizeChanged;
            this.platformInformationService.SoftInputVisibilityChanged += OnPlatformInformationServiceSoftInputVisibilityChanged;

            // The assembly is read once into a local, and the factories below close over that
            // local rather than reading the property again.
            Assembly executingAssembly = platformInformationService.ExecutingAssembly;
            // With ExecutionAndPublication only one thread runs each factory, and other threads
            // wait for the same value; if a factory throws, Lazy keeps that exception and rethrows
            // it on every later read.
            buildDate = new Lazy<string>(() => executingAssembly.GetBuildDate(), LazyThreadSafetyMode.ExecutionAndPublication);
            buildVersion = new Lazy<string>(() => executingAssembly.GetBuildVersion(), LazyThreadSafetyMode.ExecutionAndPublication);
            codeBaseVersion = new Lazy<string>(() => executingAssembly.GetCodeBaseVersion(), LazyThreadSafetyMode.ExecutionAndPublication);
            copyright = new Lazy<string>(() => executingAssembly.GetCopyright(), LazyThreadSafetyMode.ExecutionAndPublication);
            description = new Lazy<string>(() => executingAssembly.GetDescription(), LazyThreadSafetyMode.ExecutionAndPublication);
            // This is an exact, case-sensitive comparison, so "appstore" or a null configuration
            // gives false; with a configuration such as Release, both this flag and isDebugBuild
            // are false.
            isAppStoreBuild = new Lazy<bool>(() => string.Equals(executingAssembly.GetConfiguration(), "AppStore"), LazyThreadSafetyMode.ExecutionAndPublication);
            isDebugBuild = new Lazy<bool>(() => string.Equals(executingAssembly.GetConfiguration(), "Debug"), LazyThreadSafetyMode.ExecutionAndPublication);
            // Unlike ScreenWidth, ScreenHeight and ScreenOrientation, these three platform values
            // stay fixed after their first read.
            operatingSystemVersion = new Lazy<string>(() => this.platformInformationService.OperatingSystemVersion, LazyThreadSafetyMode.ExecutionAndPublication);
            platformType = new Lazy<PlatformType>(() => this.platformInformationService.PlatformType, LazyThreadSafetyMode.ExecutionAndPublication);
            screenScaleFactor = new Lazy<double>(() => this.platformInformationService.ScreenScaleFactor, LazyThreadSafetyMode.ExecutionAndPublication);
            fileSystem = new FileSystem();
        }

        #endregion


        #region Events

        public event EventHandler<DeviceInformationServiceOrientationChangedEventArgs> OrientationChanged;
        public event EventHandler<DeviceInformationServiceSizeChangedEventArgs> SizeChanged;
        public event EventHandler<DeviceInformationServiceSoftInputVisibilityChangedEventArgs> SoftInputVisibilityChanged;

        #endregion


        #region Properties

        public string BuildDate => buildDate.Value;
        public string BuildVersion => buildVersion.Value;
        public string CodeBaseVersion => codeBaseVersion.Value;
        public string Copyright => copyright.Value;
        /// <summary>
        /// Passed straight through on every read, so a culture change on the platform is seen
        /// immediately.
        /// </summary>
        public CultureInfo CurrentCultureInfo => platformInformationService.CurrentCultureInfo;
        public string Description => description.Value;
        public bool IsAppStoreBuild => isAppStoreBuild.Value;
        public bool IsDebugBuild => isDebugBuild.Value;
        public string OperatingSystemVersion => operatingSystemVersion.Value;
        public PlatformType PlatformType => platformType.Value;
        public double ScreenHeight => platformInformationService.ScreenHeight;
        public ScreenOrientation ScreenOrientation => platformInformationService.ScreenOrientation;
        public double ScreenScaleFactor => screenScaleFactor.Value;
        public double ScreenWidth => platformInformationService.ScreenWidth;
        /// <summary>
        /// Gives null when LocalStorage is null, instead of throwing.
        /// </summary>
        public string StorageRootPath => fileSystem.LocalStorage?.FullPath;

        #endregion


        #region Methods

        public void Dispose() => Dispose(true);

        private void OnPlatformInformationServiceOrientationChanged(object sender, PlatformInformationServiceOrientationChangedEventArgs e)
        {
            // The null-conditional Invoke means nothing happens when no one is subscribed to this
            // service's event.
            OrientationChanged?.Invoke(this, new DeviceInformationServiceOrientationChangedEventArgs(e.ScreenOrientation));
        }

        private void OnPlatformInformationServiceSizeChanged(object sender, PlatformInformationServiceSizeChangedEventArgs e)
        {
            SizeChanged?.Invoke(this, new DeviceInformationServiceSizeChangedEventArgs(e.Width, e.Height));
        }

        private void OnPlatformInformationServiceSoftInputVisibilityChanged(object sender, PlatformInformationServiceSoftInputVisibilityChangedEventArgs e)
        {
            SoftInputVisibilityChanged?.Invoke(this, new DeviceInformationServiceSoftInputVisibilityChangedEventArgs(e.Height));
        }

        /// <summary>
        /// A second call returns at once, so the handlers are never removed twice; with disposing
        /// false the method only sets the flag.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }

            if (disposing)
            {
                platformInformationService.OrientationChanged -= OnPlatformInformationServiceOrientationChanged;
                platformInformationService.SizeChanged -= OnPlatformInformationServiceSizeChanged;
                platformInformationService.SoftInputVisibilityChanged -= OnPlatformInformationServiceSoftInputVisibilityChanged;
            }

            isDisposed = true;
        }

        #endregion
    }
}
