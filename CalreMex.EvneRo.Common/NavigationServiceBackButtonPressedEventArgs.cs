using System;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to information regarding the navigaion service's BackButtonPressed event.
    /// </summary>
    public class NavigationServiceBackButtonPressedEventArgs : EventArgs
    {
        /// <summary>
        /// Instantiates the <see cref="NavigationServiceBackButtonPressedEventArgs"/>.
        /// </summary>
        public NavigationServiceBackButtonPressedEventArgs()
            : base()
        {
        }

        /// <summary>
        /// Identifies if the event was handled.
        /// </summary>
        public bool Handled { get; set; }
    }
}
