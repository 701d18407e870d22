/*
 * Supplies platform facts: the current culture, the executing assembly, the OS version, the
 * platform type, and screen height, width, scale factor and orientation. Events report
 * orientation, size and soft-input visibility changes. Several members match the device
 * information contract, but the event argument types are its own.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IPlatformInformationService
    {
        event EventHandler<PlatformInformationServiceOrientationChangedEventArgs> OrientationChanged;
        event EventHandler<PlatformInformationServiceSizeChangedEventArgs> SizeChanged;
        event EventHandler<PlatformInformationServiceSoftInputVisibilityChangedEventArgs> SoftInputVisibilityChanged;

        CultureInfo CurrentCultureInfo { get; }
        Assembly ExecutingAssembly { get; }
        string OperatingSystemVersion { get; }
        PlatformType PlatformType { get; }
        double ScreenHeight { get; }
        ScreenOrientation ScreenOrientation { get; }
        double ScreenScaleFactor { get; }
        double ScreenWidth { get; }
    }
}
