using System;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to any information about the visibility of soft input areas such as the onscreen keyboard.
    /// </summary>
    public class DeviceInformationServiceSoftInputVisibilityChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Instantiates the <see cref="DeviceInformationServiceSoftInputVisibilityChangedEventArgs"/>.
        /// </summary>
        /// <param name="height">Specifies the height of the new Soft Input Frame.</param>
        public DeviceInformationServiceSoftInputVisibilityChangedEventArgs(double height)
        {
            // Stored as reported with no range check, including zero or negative values, and
            // cannot be changed once the instance exists.
            Height = height;
        }

        /// <summary>
        /// Identifies the height of the new Soft Input frame.
        /// </summary>
        public double Height { get; }
    }
}
