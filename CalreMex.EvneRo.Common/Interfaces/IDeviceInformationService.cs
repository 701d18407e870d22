using System;
using System.Globalization;

namespace CalreMex.EvneRo.Common.Interfaces
{
    /// <summary>
    /// Device, build and screen facts for shared code, with events for rotation, resizing and the
    /// on-screen keyboard showing or hiding.
    /// </summary>
    public interface IDeviceInformationService
    {
        event EventHandler<DeviceInformationServiceOrientationChangedEventArgs> OrientationChanged;
        event EventHandler<DeviceInformationServiceSizeChangedEventArgs> SizeChanged;
        event EventHandler<DeviceInformationServiceSoftInputVisibilityChangedEventArgs> SoftInputVisibilityChanged;

        string BuildDate { get; }
        string BuildVersion { get; }
        string CodeBaseVersion { get; }
        string Copyright { get; }
        CultureInfo CurrentCultureInfo { get; }
        string Description { get; }
        bool IsAppStoreBuild { get; }
        bool IsDebugBuild { get; }
        string OperatingSystemVersion { get; }
        PlatformType PlatformType { get; }
        double ScreenHeight { get; }
        ScreenOrientation ScreenOrientation { get; }
        double ScreenScaleFactor { get; }
        double ScreenWidth { get; }
        /// <summary>
        /// Root folder that local storage paths are built under.
        /// </summary>
        string StorageRootPath { get; }
    }
}
