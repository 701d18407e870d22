using System;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to any information about a change in the device's orientation.
    /// </summary>
    public class PlatformInformationServiceOrientationChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Instantiates the <see cref="PlatformInformationServiceOrientationChangedEventArgs"/>.
        /// </summary>
        /// <param name="screenOrientation">Provides the new screen's orientation.</param>
        public PlatformInformationServiceOrientationChangedEventArgs(ScreenOrientation screenOrientation)
        {
            // Stored as passed with no check that it is a defined member, since an enum variable
            // can hold any value of its underlying type.
            ScreenOrientation = screenOrientation;
        }

        /// <summary>
        /// Identifies the device's current screen orientation.
        /// </summary>
        public ScreenOrientation ScreenOrientation { get; }
    }
}
