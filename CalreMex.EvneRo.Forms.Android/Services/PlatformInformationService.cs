using System;
using System.Globalization;
using System.Reflection;
using Android.OS;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;
using Application = Android.App.Application;
using Orientation = Android.Content.Res.Orientation;

namespace CalreMex.EvneRo.Forms.Android.Services
{
    /// <summary>
    /// Provides platform information.
    /// </summary>
    /// <seealso cref="IPlatformInformationService" />
    public class PlatformInformationService : IPlatformInformationService
    {
        private ScreenOrientation screenOrientation;
        private double screenWidth;
        private double screenHeight;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformInformationService"/> class.
        /// </summary>
        public PlatformInformationService()
        {
            // The current screen is remembered so that only a real change raises the events.
            this.screenOrientation = this.ScreenOrientation;
            this.screenWidth = this.ScreenWidth;
            this.screenHeight = this.ScreenHeight;
        }

        /// <summary>
        /// Occurs when the orientation of the screen changes.
        /// </summary>
        public event EventHandler<PlatformInformationServiceOrientationChangedEventArgs> OrientationChanged;

        /// <summary>
        /// Occurs when the size of the screen changes.
        /// </summary>
        public event EventHandler<PlatformInformationServiceSizeChangedEventArgs> SizeChanged;

        /// <summary>
        /// Occurs when the visibility of the soft input changes.
        /// </summary>
        public event EventHandler<PlatformInformationServiceSoftInputVisibilityChangedEventArgs> SoftInputVisibilityChanged;

        /// <summary>
        /// Gets the culture of the device's locale.
        /// </summary>
        public CultureInfo CurrentCultureInfo
        {
            get
            {
                var languageTag = Application.Context.Resources.Configuration.Locale.ToLanguageTag();

                try
                {
                    return new CultureInfo(languageTag);
                }
                catch (CultureNotFoundException)
                {
                    // A locale .NET does not know falls back to the invariant culture.
                    return CultureInfo.InvariantCulture;
                }
            }
        }

        /// <summary>
        /// Gets the app assembly.
        /// </summary>
        public Assembly ExecutingAssembly => Assembly.GetExecutingAssembly();

        /// <summary>
        /// Gets the Android release.
        /// </summary>
        public string OperatingSystemVersion => Build.VERSION.Release;

        /// <summary>
        /// Gets the platform type.
        /// </summary>
        public PlatformType PlatformType => PlatformType.Android;

        /// <summary>
        /// Gets the screen height in device-independent units.
        /// </summary>
        public double ScreenHeight => Application.Context.Resources.DisplayMetrics.HeightPixels / this.ScreenScaleFactor;

        /// <summary>
        /// Gets the screen orientation.
        /// </summary>
        public ScreenOrientation ScreenOrientation => Application.Context.Resources.Configuration.Orientation == Orientation.Landscape ? ScreenOrientation.Landscape : ScreenOrientation.Portrait;

        /// <summary>
        /// Gets the screen scale factor (pixels per device-independent unit).
        /// </summary>
        public double ScreenScaleFactor => Application.Context.Resources.DisplayMetrics.Density;

        /// <summary>
        /// Gets the screen width in device-independent units.
        /// </summary>
        public double ScreenWidth => Application.Context.Resources.DisplayMetrics.WidthPixels / this.ScreenScaleFactor;

        /// <summary>
        /// Raises the orientation and size events when the configuration change altered the screen.
        /// </summary>
        public void OnOrientationChanged()
        {
            var orientation = this.ScreenOrientation;
            if (orientation != this.screenOrientation)
            {
                this.screenOrientation = orientation;
                this.OrientationChanged?.Invoke(this, new PlatformInformationServiceOrientationChangedEventArgs(orientation));
            }

            var width = this.ScreenWidth;
            var height = this.ScreenHeight;
            if (width != this.screenWidth || height != this.screenHeight)
            {
                this.screenWidth = width;
                this.screenHeight = height;
                this.SizeChanged?.Invoke(this, new PlatformInformationServiceSizeChangedEventArgs(width, height));
            }
        }
    }
}
