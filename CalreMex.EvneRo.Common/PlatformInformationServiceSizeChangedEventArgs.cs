using System;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to any information about a change in the device's size.
    /// </summary>
    public class PlatformInformationServiceSizeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Instantiates the <see cref="PlatformInformationServiceSizeChangedEventArgs"/>.
        /// </summary>
        /// <param name="width">Specifies the new width of the screen.</param>
        /// <param name="height">Specifies the new height of the screen.</param>
        public PlatformInformationServiceSizeChangedEventArgs(double width, double height)
        {
            // Width and height are stored with no range check, so zero, negative or NaN values
            // reach handlers unchanged and must be guarded there.
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Identifies the new screen width.
        /// </summary>
        public double Width { get; }

        /// <summary>
        /// Identifies the new screen height.
        /// </summary>
        public double Height { get; }
    }
}
